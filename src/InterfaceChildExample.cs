/*
 * Example ParentInterface subclass: Init makes a centred rect a third of the screen in size, and
 * OnGUI draws a button in it.
 */
using UnityEngine;

public class InterfaceChildExample : ParentInterface {
	private Rect myRect;
	
	public override void Init () {
		myRect = new Rect (Screen.width / 3, Screen.height / 3, Screen.width / 3, Screen.height / 3);
	}
	public override void OnGUI () {
		GUI.Button(myRect, "TEST");
	}
}
