using UnityEngine;

public class backgroundResizer : MonoBehaviour {
	// Update is called once per frame
	void Update () {

 
	 // pixelInset is an offset from the object's position, so -w/2, -h/2 with full size centres it
	 // there. Running every frame follows resolution changes.
	 GetComponent<GUITexture>().pixelInset = new Rect(-Screen.width/2f, -Screen.height/2f, Screen.width, Screen.height);
 }
}
