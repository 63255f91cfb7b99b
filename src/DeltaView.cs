using UnityEngine;

/// <summary>
/// Reports finger movement per frame anywhere on screen, scaled by sense. y is negated, so an
/// upward drag gives a negative value.
/// </summary>
public class DeltaView : Control
{
	/// <summary>
	/// The sense sensitivity
	/// </summary>
	public float sense;
	
	/// <summary>
	/// The delta vector of finger.
	/// </summary>
	public Vector2 delta;
	
	/// <summary>
	/// On start create screen rect.
	/// </summary>
	protected override void Start ()
	{
		// make screen rect
		ControlRect = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	/// <summary>
	/// Every frame get first touching and find delta value.
	/// </summary>
	protected override void Update()
	{
		base.Update ();

		if (Application.isEditor)
		{
			// In the editor the mouse axes are used without the sense scaling.
			delta = new Vector2(Input.GetAxis("Mouse X"), -Input.GetAxis("Mouse Y"));		
		}
		else 
		{
			if (touchCount > 0)
			{
				Touch t = GetTouch(0);
				delta = new Vector2(t.deltaPosition.x*sense, -t.deltaPosition.y*sense);
			}
			else 
			{
				// Zero when no finger is down, so motion stops as soon as the finger lifts.
				delta = Vector2.zero;
			}			
		}
	}
}
