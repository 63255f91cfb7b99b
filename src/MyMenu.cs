/*
 * Draws a full-screen main-menu image with three invisible buttons across a bottom strip 18% of
 * the screen height tall; only the middle one acts, loading scene 2.
 */
using UnityEngine;

public class MyMenu : MonoBehaviour {
	
	Rect iRect;
	Rect playRect;
	Rect settingsRect;
	
	public Texture menuTexture;
	Rect menuRect;
	
	GUIStyle buttonStyle;
	
	// Use this for initialization
	void Start () {
		float bannerSizeY = Screen.height * 0.18f;
		
		float bannerStartY = Screen.height - bannerSizeY;
		
		menuRect = new Rect(0, 0, Screen.width, Screen.height);
		// The strip is split 30/40/30 across the width. The empty GUIStyle draws nothing, so only
		// the background image shows where the buttons sit.
		iRect = new Rect(0, bannerStartY, Screen.width * 0.3f, bannerSizeY);
		playRect = new Rect(Screen.width * 0.3f, bannerStartY, Screen.width * 0.4f, bannerSizeY);
		settingsRect = new Rect(Screen.width * 0.7f, bannerStartY, Screen.width * 0.3f, bannerSizeY);
		
		buttonStyle = new GUIStyle();
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(menuRect, menuTexture, ScaleMode.StretchToFill);
		
		if (GUI.Button(iRect, string.Empty, buttonStyle))
		{
	
		}
		if (GUI.Button(playRect, string.Empty, buttonStyle))
		{
			Application.LoadLevel(2);
		}
		if (GUI.Button(settingsRect, string.Empty, buttonStyle))
		{

		}
	}
}
