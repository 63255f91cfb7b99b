/*
 * Draws its button texture, scaled to fit, over the ControlRect that touch routing in the base
 * Control class also uses.
 */
using UnityEngine;

public class ButtonControl : Control
{
	/// create texture of button in inspector
	public Texture2D buttonTexture;
	
	protected override void Update ()
	{
		base.Update ();
		
		if (hasTouches)
		{
			if (GetTouch(0).phase == TouchPhase.Began)
			{
			}
		}
	}

	private void OnGUI()
	{
		GUI.DrawTexture(ControlRect, buttonTexture, ScaleMode.ScaleToFit);
	}
}
