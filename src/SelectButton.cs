/*
 * Draws an image button; clicking it shows the loading object, unloads unused assets, then a
 * coroutine waits one second before loading scene index 2.
 */
using UnityEngine;
using System.Collections;

public class SelectButton : MonoBehaviour {
	public Texture2D SlectButton;
	public GUIStyle SelectButtonStyle;

	public GameObject Loading;

	IEnumerator Wait(int wait)
		{
		yield return new WaitForSeconds(wait);
		Application.LoadLevel(2);
		}
	void Start () {
		// Hidden until the button is clicked.
		Loading.SetActive(false);
		}
	void OnGUI () {
		if (GUI.Button (new Rect (Screen.width * 0.48f, Screen.height * 0.87f, 400f, 100f), SlectButton, SelectButtonStyle)) {
			Loading.SetActive (true);
			Resources.UnloadUnusedAssets();
			StartCoroutine (Wait(1));
			}
		}
	}
