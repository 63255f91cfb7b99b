/*
 * Orbits a camera around a target. In the editor, dragging with the left mouse button changes yaw
 * and pitch; otherwise the first touch on the full-screen rect does. Pitch is clamped, and each
 * LateUpdate places the transform distance units behind the target along that rotation.
 */
using UnityEngine;

public class OrbitView : Control
{
	public Transform target;
	public float distance = 10.0f;
	
	public float xSpeed;
	public float ySpeed;
	
	public float yMinLimit;
	public float yMaxLimit;
	
	private Transform tform;
	
	private float x;
	private float y;
	
	protected override void Start ()
	{
		// make screen rect
		ControlRect = new Rect(0, 0, Screen.width, Screen.height);
		tform = transform;
		x = tform.eulerAngles.y;
		y = tform.eulerAngles.x;
	}
	
	private void LateUpdate ()
	{
		if(target)
		{
			if (Application.isEditor && Input.GetMouseButton(0))
			{
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			}
			else if (hasTouches)
			{
				Touch t = GetTouch(0);
				
				x += t.deltaPosition.x * xSpeed * 0.02f;
				y -= t.deltaPosition.y * ySpeed * 0.02f;
			}
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
		
	/// <summary>
	/// Wraps an angle beyond ±180 by one turn before clamping it to the limits, so 270 becomes -90.
	/// </summary>
	private float ClampAngle (float angle, float min, float max)
	{
		if (Mathf.Abs(angle) > 180) 
		{
			angle -= (360*Mathf.Sign(angle));
		}
			
		return Mathf.Clamp (angle, min, max);
	}
}
