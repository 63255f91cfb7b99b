using UnityEngine;

/// <summary>
/// On the finish line's trigger. Each crossing of the finish is a lap; the first car to run laps
/// laps decides the race: the player sets win, a bot sets loose.
/// </summary>
public class GameController : MonoBehaviour {
	public static GameController Instance;
	
	public Transform playerTform;
	public bool win;
	public bool loose;
	public int laps = 2;
	
	private playerCar player;
	private botCar[] bots;
	
	void Awake () {
		Instance = this;
		// The menus set a paused time scale before loading a scene, so the race starts at normal speed.
		Time.timeScale = 1;
		
		// A car picked in the garage, else in the car selection, takes the scene car's place.
		GameObject selected = Garage.SelectedCar != null ? Garage.SelectedCar : CarSelection.SelectedCar;
		if(selected != null) {
			GameObject car = Instantiate(selected, playerTform.position, playerTform.rotation) as GameObject;
			Destroy(playerTform.gameObject);
			
			foreach(MiniMapArrow arrow in FindObjectsOfType(typeof(MiniMapArrow)))
				if(arrow.target == playerTform)
					arrow.target = car.transform;
			playerTform = car.transform;
			Camera.main.GetComponent<SmoothFollow>().Target = playerTform;
		}
		
		player.tform = playerTform;
		player.cp = playerTform.GetComponent<CarPlayer>();
		
		Object[] ais = FindObjectsOfType(typeof(CarAI));
		bots = new botCar[ais.Length];
		for(int i = 0; i < ais.Length; i++) {
			bots[i].ai = (CarAI)ais[i];
			bots[i].tform = bots[i].ai.transform;
		}
	}
	
	void OnTriggerEnter(Collider col) {
		Transform car = col.transform.root;
		if(car == player.tform) {
			player.lap++;
			if(player.lap >= laps && !loose)
				Finish(true);
		}
		for(int i = 0; i < bots.Length; i++) {
			if(car == bots[i].tform) {
				// botCar is a struct, so the lap is written into the array itself.
				bots[i].lap++;
				if(bots[i].lap >= laps && !win)
					Finish(false);
			}
		}
	}
	
	void Finish(bool playerWon) {
		win = playerWon;
		loose = !playerWon;
		if(UserInterface.Instance)
			UserInterface.Instance.Mode = playerWon ? InterfaceMode.Win : InterfaceMode.Loose;
	}
}
