/*
 * Shows the race result screen. Start shows an interstitial ad for the "default" placement and
 * enables either the win or the lost objects, based on MyGameMenu.IsPlayerWin. Update hit-tests
 * clicks or new touches against the camera's GUILayer: the Home buttons load scene 0 and the Retry
 * buttons load scene 2.
 */
using UnityEngine;


public class WinOrLostScript : MonoBehaviour {
	public GameObject WinBG;
	public GameObject WinObject;
	public GameObject LostBG;
	public GameObject LostObject;
	GUILayer guiSelect ;
	/// <summary>
	/// Stops repeated handling while fingers stay on the screen; it resets only when the touch
	/// count drops to zero.
	/// </summary>
	bool touching = false;
	
	public GameObject Cameraa ;
	
	void Start () {

		HZInterstitialAd.show("default");

		guiSelect = Cameraa.GetComponent<GUILayer>() ;
		if(MyGameMenu.IsPlayerWin)
		{
			WinBG.SetActive(true);
			WinObject.SetActive(true);
			LostBG.SetActive(false);
			LostObject.SetActive(false);
			
		}
		else if(!MyGameMenu.IsPlayerWin)
		{
			WinBG.SetActive(false);
			WinObject.SetActive(false);
			LostBG.SetActive(true);
			LostObject.SetActive(true);

		}
	}
	void Update () {
		if((Input.GetMouseButtonDown(0))||(Input.touchCount > 0 && !touching))
		{
			touching = true ;
			// Hit testing uses the mouse position for touches as well, and the names compared
			// below must match the GUI object names.
			if( guiSelect.HitTest(Input.mousePosition) != null )
			{
				print( guiSelect.HitTest(Input.mousePosition).name );
				if(MyGameMenu.IsPlayerWin)
				{
					if(guiSelect.HitTest(Input.mousePosition).name == "WinHome")
					{
						Resources.UnloadUnusedAssets();
						Application.LoadLevel(0);
						Debug.Log("hyhyhy");
						
					}
					else if(guiSelect.HitTest(Input.mousePosition).name == "WinRetry")
					{
						Debug.Log("hyhyhy");
						Resources.UnloadUnusedAssets();
						Application.LoadLevel(2);
					}
				}
				else if(!MyGameMenu.IsPlayerWin)
				{
					if(guiSelect.HitTest(Input.mousePosition).name == "LostHome")
					{
						
						Resources.UnloadUnusedAssets();
						Application.LoadLevel(0);
					}
					else if(guiSelect.HitTest(Input.mousePosition).name == "LostRetry")
					{
						Resources.UnloadUnusedAssets();
						Application.LoadLevel(2);
					}
				}
			}
			
		}
		
		if(Input.touchCount == 0)
		{
			touching = false ;
		}
    }
}
