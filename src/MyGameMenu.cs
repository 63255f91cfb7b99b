/*
 * Drives the in-race overlay: it shows GoText for 1.8 seconds, draws home and pause buttons plus a
 * resume and home pair while paused, and draws a speedometer needle turned by the player's speed.
 * Each OnGUI call first checks GameController's win and loose flags. If either is set, it records
 * the result in the static IsPlayerWin and loads scene 3. Pausing sets Time.timeScale to 0, and
 * the home and resume buttons set it back to 1.
 */
using UnityEngine;
using System.Collections;

public class MyGameMenu : MonoBehaviour {
	public GUITexture Pause;
	public GUITexture Home;
	public GameObject Resume;
	public GameObject Home2;
	public GameObject GoText;
	
	CarPlayer player;
	
	public Texture gameMenuTexture;
	public Texture winTexture;
	public Texture looseTexture;
	Rect gameMenuRect;
	Rect ResumeRect;
	Rect Home2Rect;
	Rect pauseRect;
	Rect backRect;
	public Texture laps02;
	public Texture laps12;
	public Texture laps22;
	
	float throttle = 1f;
	
	Rect speedArrowRect;
	public Texture speedArrowTexture;
	
	public float currentValue;    
	public float minAngle;
	public float maxAngle;
	Vector3 speedArrowRotCenter;
	
	GUIStyle buttonStyle;
	
	public static bool IsPlayerWin = false;

	
	/// <summary>
	/// WaitForSeconds counts scaled time, so pausing before the delay ends holds GoText on screen
	/// until the game resumes.
	/// </summary>
	private IEnumerator PrintGo(float seconds){
		yield return new WaitForSeconds(seconds);
		GoText.SetActive(false);
		
	}
	
	// Use this for initialization
	void Start () {
		GoText.SetActive(true);
		StartCoroutine(PrintGo(1.8f));
		Resume.SetActive(false);
		Home2.SetActive(false);
		currentValue = 0.0f;

		gameMenuRect = new Rect(0, 0, Screen.width, Screen.height);
		backRect = new Rect(Screen.width * 0.01f, 0, Screen.width * 0.1f, Screen.height * 0.1f);
		pauseRect = new Rect(Screen.width * 0.92f, 0, Screen.width * 0.13f, Screen.height * 0.11f);
		ResumeRect = new Rect(Screen.width * 0.35f, Screen.height * 0.45f, Screen.width*0.2f, Screen.height*0.2f);
		Home2Rect = new Rect(Screen.width * 0.65f, Screen.height * 0.45f, Screen.width*0.2f, Screen.height*0.2f);
		
		// The needle is a thin strip near the bottom centre, 0.5% of the screen width by 10% of
		// its height.
		speedArrowRect = new Rect(Screen.width * 0.49f, Screen.height * 0.82f, Screen.width*0.005f, Screen.height*0.1f);
		// The pivot is the strip's horizontal centre at 93% of its height, so the needle turns
		// about a point near its base.
		speedArrowRotCenter = new Vector2(speedArrowRect.x + speedArrowRect.width/2, speedArrowRect.y + speedArrowRect.height * 0.93f);
		
		// GameController.Instance must already exist when this Start runs.
		player = GameController.Instance.playerTform.GetComponent<CarPlayer>();
		buttonStyle = new GUIStyle();
	}
	
	void OnGUI()
	{
		// The result checks come before any drawing. Once a flag is set, no menu is drawn, and
		// scene 3 is requested on each OnGUI call until it loads.
		if (GameController.Instance.win)
		{
			IsPlayerWin = true;
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(3);
		}
		else if (GameController.Instance.loose)
		{
			IsPlayerWin = false;
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(3);
		}
		else
		{
			GUI.DrawTexture(gameMenuRect, gameMenuTexture, ScaleMode.StretchToFill);
			
			if (GUI.Button(backRect, Home.guiTexture.texture, buttonStyle)){
				Time.timeScale = 1;
				Resources.UnloadUnusedAssets();
				Application.LoadLevel(0);
			}
			else if (GUI.Button(pauseRect, Pause.guiTexture.texture, buttonStyle)){
				Debug.Log(Time.timeScale);
				Time.timeScale = 0;
				Resume.SetActive(true);
				Home2.SetActive(true);
				HZInterstitialAd.show("default");
			}
				
			// Resume and Home2 act as visibility flags as well as texture holders, so their
			// buttons are drawn only while the pause button has them active.
			if (Resume.activeInHierarchy && GUI.Button(ResumeRect, Resume.guiTexture.texture, buttonStyle)){
				Debug.Log("hereeeeeeeeeee");
				Time.timeScale = 1;
				Resume.SetActive(false);
				Home2.SetActive(false);
			}
			if (Home2.activeInHierarchy && GUI.Button(Home2Rect, Home2.guiTexture.texture, buttonStyle)){
				Resume.SetActive(false);
				Home2.SetActive(false);
				Time.timeScale = 1;
				Resources.UnloadUnusedAssets();
				Application.LoadLevel(0);
			}
			
		
			// A NaN from the previous speed ratio, for example 0/0 when both speed and gear are 0,
			// is reset so the smoothing below stays finite.
			if(float.IsNaN(throttle))
				throttle = 0;
			// currentValue moves toward throttle by deltaTime times the gap and is clamped to
			// 0..1. With throttle 1, currentValue 0 and deltaTime 0.02, it becomes 0.02. While
			// paused, deltaTime is 0 and the needle holds still.
			currentValue = Mathf.Clamp(currentValue + (throttle - currentValue)*Time.deltaTime, 0, 1);
			
			// throttle is computed after it is used, so the needle follows the previous OnGUI
			// call's speed. The divisor scales topSpeed by the current gear's share of all gears.
			throttle = Mathf.Abs(player.RelativeSpeed * 10 / (player.topSpeed * player.CurrentGear / player.numberOfGears));
			if(currentValue >= 0 && currentValue <= 1)
			{
	        
	            Matrix4x4 matrixBackup = GUI.matrix; 
	            // Maps 0..1 linearly onto minAngle..maxAngle. With min -90, max 90 and value 0.5,
	            // the angle is 0.
	            float angle = (maxAngle-minAngle) * currentValue + minAngle;
	        	GUIUtility.RotateAroundPivot(angle, speedArrowRotCenter);
	            GUI.DrawTexture(speedArrowRect, speedArrowTexture, ScaleMode.StretchToFill);
	            // Restoring the matrix keeps the rotation from applying to later GUI drawing.
	            GUI.matrix = matrixBackup; 
	        }
			else if(currentValue == -1)
	        {
	            
	            Matrix4x4 matrixBackup = GUI.matrix; 
	        	GUIUtility.RotateAroundPivot(0, speedArrowRotCenter);
	            GUI.DrawTexture(speedArrowRect, speedArrowTexture, ScaleMode.StretchToFill);
	            GUI.matrix = matrixBackup; 
	        }
		}
	}
}
