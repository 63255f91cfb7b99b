using UnityEngine;

public class JoystickControl : Control
{	
	/// <summary>
	/// The texture of joystick
	/// </summary>
	public Texture2D joyTexture;
	
	/// <summary>
	/// The center position of joystick in pixel
	/// </summary>
	public Vector2 joyCenter;
	
	/// <summary>
	/// The radius of joystick in pixel
	/// </summary>
	public float radius;
	
	/// <summary>
	/// The position of joystick value
	/// </summary>
	public Vector2 joyPosition;
	
	/// <summary>
	/// The calculated center of Joystick
	/// </summary>
	private Vector2 jCenter;
	
	/// <summary>
	/// The calculated radius
	/// </summary>
	private float rad;
	
	/// <summary>
	/// Initialisation
	/// </summary>
	protected override void Start ()
	{
		int h = Screen.height;
		int w = Screen.width;
		
		// calculate radius in pixels
		// calculate rect of control for cheking active touches
		jCenter = new Vector2(w*joyCenter.x, h-h*joyCenter.y);
		// The radius is a fraction of the shorter screen side: 0.1 on 1280x720 gives 72 pixels.
		rad = h<w?h*radius:w*radius;
		ControlRect = new Rect(jCenter.x-rad, h-jCenter.y-rad, rad*2, rad*2);
	}
	
	/// <summary>
	/// Every frame get first touch from actual touches and calculate position and value of Joystick
	/// </summary>
	protected override void Update()
	{
		base.Update ();
		
		if (Application.isEditor)
		{
			// Editor only: keyboard axes replace touch, and the method returns before touch
			// handling.
			joyPosition = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

			return;
		}
		
		if (touchCount > 0)
		{
			Touch t = GetTouch(0);
			
			// (d / (rad*0.01)) * 0.01 equals d / rad. A touch 36 pixels right of centre with rad
			// 72 gives 0.5.
			float x = (t.position.x-jCenter.x)/(rad*0.01f)*0.01f;
			float y = (t.position.y-jCenter.y)/(rad*0.01f)*0.01f;
			
			// Each axis is clamped on its own, so a diagonal can reach (1, 1), whose length is
			// above 1.
			x = Mathf.Clamp(x, -1, 1);
			y = Mathf.Clamp(y, -1, 1);

			joyPosition = new Vector2(x,y);
		}
		else
		{
			joyPosition = Vector2.zero;
		}
	}

	private void OnGUI()
	{
		GUI.DrawTexture(ControlRect, joyTexture);
	}
}
