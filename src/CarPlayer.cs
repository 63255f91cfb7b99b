using UnityEngine;

/// <summary>
/// The player's car. It gathers speed by itself toward topSpeed, turns by steer and moves through
/// its Rigidbody. topSpeed is in units of RelativeSpeed * 10, as MyGameMenu's needle reads it.
/// </summary>
public class CarPlayer : MonoBehaviour {
	public float topSpeed = 200;
	public int numberOfGears = 5;
	public float acceleration = 4;										//Прирост скорости в секунду
	public float turnSpeed = 60;										//Поворот в градусах в секунду при полном повороте руля
	public float steer;													//Поворот руля от -1 до 1
	
	private Transform checkPoint;										//Последний пройденный чекпоинт
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	/// <summary>
	/// The speed along the car's forward axis.
	/// </summary>
	public float RelativeSpeed {
		get { return Vector3.Dot(rigidbody.velocity, transform.forward); }
	}
	
	/// <summary>
	/// 1..numberOfGears: the band of topSpeed / numberOfGears that holds RelativeSpeed * 10. With
	/// topSpeed 200 and 5 gears, RelativeSpeed 5 (50) is in gear 2.
	/// </summary>
	public int CurrentGear {
		get { return Mathf.Clamp((int)(RelativeSpeed * 10 / (topSpeed / numberOfGears)) + 1, 1, numberOfGears); }
	}
	
	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	void Update () {
		// The wheel is at full lock at ±90 degrees; the keyboard axis adds to it.
		steer = Mathf.Clamp(SteeringWheel.Angle / 90 + Input.GetAxis("Horizontal"), -1, 1);
		
		float speed = Mathf.MoveTowards(RelativeSpeed, topSpeed / 10, acceleration * Time.deltaTime);
		transform.Rotate(Vector3.up, steer * turnSpeed * Time.deltaTime);
		rigidbody.velocity = transform.forward * speed;
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.name.StartsWith("CheckPoint"))
			checkPoint = col.transform;
	}
	
	/// <summary>
	/// A crash wobbles the main camera, with a vibration.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		CameraRotator rotator = Camera.main.GetComponent<CameraRotator>();
		if(rotator)
			rotator.Rotate();
	}
	
	/// <summary>
	/// Puts the car on the last checkpoint it passed, or at its start before any, stopped.
	/// </summary>
	public void ReturnToCheckPoint() {
		if(checkPoint) {
			transform.position = checkPoint.position;
			transform.rotation = checkPoint.rotation;
		}else {
			transform.position = startPosition;
			transform.rotation = startRotation;
		}
		rigidbody.velocity = Vector3.zero;
	}
}
