using UnityEngine;

/// <summary>
/// Copies this text and its size to the first child in black, giving a shadow. A child with a
/// GUIText is required.
/// </summary>
public class BackTextMaker : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.GetChild(0).guiText.text = guiText.text;
		transform.GetChild(0).guiText.fontSize = guiText.fontSize;
		transform.GetChild(0).guiText.color = Color.black;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
