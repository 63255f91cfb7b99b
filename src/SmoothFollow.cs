using UnityEngine;

/// <summary>
/// Camera that eases to a point behind and above Target and looks at it, keeping its own roll so that
/// CameraRotator's wobble shows. Nothing happens without a target.
/// </summary>
public class SmoothFollow : MonoBehaviour {
	public Transform Target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float damping = 3.0f;
	
	void LateUpdate () {
		if (!Target)
			return;
		
		Vector3 wantedPosition = Target.position - Target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wantedPosition, damping * Time.deltaTime);
		float roll = transform.eulerAngles.z;
		transform.LookAt(Target);
		transform.Rotate(Vector3.forward, roll);
	}
}
