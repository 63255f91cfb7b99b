using UnityEngine;

/// <summary>
/// One-shot wobble started by Rotate(): the camera tilts about local z one way past Angle, back
/// past Angle the other way, then returns toward zero and stops.
/// </summary>
public class CameraRotator : MonoBehaviour {
	
	public float Speed = 0.5f;
	public float Angle = 2;
	bool enable = false;
	int mode = 0;
	public float Treshold = 1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!enable)
			return;
		
		Vector3 axis = new Vector3(0, 0, 1);
		switch (mode)
		{
		case 1:
			transform.Rotate(axis, -Speed * Time.deltaTime);
			// Euler angles come back in 0..360, so a small negative tilt reads near 360. With
			// Angle 2, this switches once z drops under 358.
			if (transform.rotation.eulerAngles.z < (360 - Angle))
				mode = 2;
			break;
		case 2:
			transform.Rotate(axis, Speed * Time.deltaTime);
			if (transform.rotation.eulerAngles.z < 180)
			if (transform.rotation.eulerAngles.z > Angle)
				mode = 3;
			break;
		case 3:
			if (transform.rotation.eulerAngles.z > 0 && transform.rotation.eulerAngles.z < 180)
				transform.Rotate(axis, -Speed * Time.deltaTime);
			else
				mode = 4;
			break;
		case 4:
			enable = false;
			break;
		}
	}
	
	public void Rotate()
	{
		enable = true;
		mode = 1;
		Handheld.Vibrate();
	}
}
