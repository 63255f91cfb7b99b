/*
 * Lets the player pick a car by swiping or by tapping on-screen arrows, then points the main
 * camera's SmoothFollow at that car and publishes its prefab through the static SelectedCar. cars
 * and carsPrefabs are both indexed by currentCar, so they need the same order and a length of at
 * least that of cars.
 */
using UnityEngine;

public class CarSelection : MonoBehaviour {
	
	public static GameObject SelectedCar;
	
	public SwipeControl swipeControl;
	SmoothFollow sf;
	
	public Transform[] cars;
	public GameObject[] carsPrefabs;
	int currentCar;
	
	Rect leftRect;
	Rect rightRect;
	
	public Texture leftArrowTex;
	public Texture rightArrowTex;
	GUIStyle buttonStyle;
	
	// Use this for initialization
	void Start () {
		sf = Camera.main.GetComponent<SmoothFollow>();
		
		// The arrow buttons are squares sized at 20% of the shorter screen side and placed at 40%
		// of the height. On a 1920x1080 screen, a is 216.
		float a = Mathf.Min(Screen.width, Screen.height) * 0.2f;
		leftRect = new Rect(a * 0.25f, Screen.height * 0.4f, a, a);
		rightRect = new Rect(Screen.width - a * 1.25f, Screen.height * 0.4f, a, a);
		buttonStyle = new GUIStyle();
		
		// At index 0 MoveLeft cannot step down, so this call just selects the first car and sets
		// the camera target.
		MoveLeft();
	}
	
	// Update is called once per frame
	void Update () {
		if(swipeControl.wasASwipe)
		{
			// Clearing the flag first means one swipe moves only one step.
			swipeControl.wasASwipe = false;
			if (swipeControl.swipeDirection == SwipeDirection.Right)
				MoveLeft();
			else if(swipeControl.swipeDirection == SwipeDirection.Left)
				MoveRight();
		}
	}
	
	void OnGUI()
	{
		if(GUI.Button(leftRect, leftArrowTex, buttonStyle))
			MoveLeft();
		if(GUI.Button(rightRect, rightArrowTex, buttonStyle))
			MoveRight();
	}
	
	void MoveLeft()
	{
		// The index stops at either end. Moving past an end keeps the current car but still
		// reassigns the target and prefab.
		if(currentCar - 1 >= 0)
			currentCar--;
		sf.Target = cars[currentCar];
		SelectedCar = carsPrefabs[currentCar];
	}
	void MoveRight()
	{
		if(currentCar + 1 < cars.Length)
			currentCar++;
		sf.Target = cars[currentCar];
		SelectedCar = carsPrefabs[currentCar];
	}
}
