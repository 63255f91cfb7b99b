/*
 * Draws its button texture and sets isPressed each frame while any finger routed to this control
 * stays down.
 */
using UnityEngine;

public class RepeatButtonControl : Control
{
	/// make texture of button in inspector
	public Texture2D buttonTexture;
	
	public bool isPressed;
	
	protected override void Update ()
	{
		base.Update ();
		isPressed = hasTouches;
	}
	
	private void OnGUI()
	{
		GUI.DrawTexture(ControlRect, buttonTexture, ScaleMode.ScaleToFit);
	}
}
