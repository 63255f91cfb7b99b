/*
 * Draws a steering-wheel texture rotated by a static Angle. Touch drags turn it, it eases back to
 * zero when there are no touches, and other code can read it.
 */
using UnityEngine;

public class SteeringWheel : MonoBehaviour {
	private static float _angle = 0;
	public static float Angle
	{
		get 
		{
			return _angle;
		}
		set 
		{
			// Writes outside the open range -720..720 are ignored, so Angle stays within two full
			// turns either way.
			if(value < 720 && value > -720)
				_angle = value;
		}
	}
	public static Vector2 Direction;
	
	public Rect position;
	public Texture2D texture;
	
	// Use this for initialization
	void Start () {
		// The wheel is three default buttons square, centred horizontally, and sits a quarter
		// button height above the bottom banner.
		position = new Rect((Screen.width / 2) - Interface.defaultButtonSizeX * 1.5f, Screen.height - Interface.bannerSizeY - Interface.defaultButtonSizeY * 3 - Interface.defaultButtonSizeY / 4, Interface.defaultButtonSizeX * 3, Interface.defaultButtonSizeY * 3);
		Input.multiTouchEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touches.Length > 0)
		{
			foreach(Touch t in Input.touches)
			{
				// Only moving touches within the wheel's horizontal span and inside the vertical
				// band above the banner count.
				if(t.position.x > position.x)
				if(t.position.x < position.x + position.width)
				if(t.position.y > Interface.bannerSizeY)
				if(t.position.y < Interface.bannerSizeY + position.y)
				if(t.deltaPosition != Vector2.zero)
				{
					// Drags turn the wheel like pushing its rim. Horizontal motion adds or
					// subtracts depending on the half the touch is vertically, and vertical motion
					// depending on whether it is on the left or right half.
					if(t.position.y > position.y + position.height/2 - Interface.bannerSizeY)
						 Angle += t.deltaPosition.x;
					else
						 Angle -= t.deltaPosition.x;
					if(t.position.x < position.x + position.width/2)
						 Angle += t.deltaPosition.y;
					else
						 Angle -= t.deltaPosition.y;
					
				}
			}
			
		}
		else
		{
			// Each frame takes the smoothDeltaTime fraction off the remaining angle. At 90 degrees
			// and 0.02 s, it becomes 88.2.
			Angle = Mathf.Lerp(Angle, 0, Time.smoothDeltaTime);
		}
		
		Direction = Vector2.zero;
	}
	
	void OnGUI()
	{
		Matrix4x4 matrixBackup = GUI.matrix; // Saving matrix
		GUIUtility.RotateAroundPivot(Angle, position.center);
		GUI.DrawTexture(position, texture);
		GUI.matrix = matrixBackup; 
	}
}
