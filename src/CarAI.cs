using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A bot. It drives in a loop through the objects named "NavPoint 1", "NavPoint 2", ..., the names
/// that NavPoint gives, and counts a point as reached within reachDistance.
/// </summary>
public class CarAI : MonoBehaviour {
	public float speed = 15;
	public float reachDistance = 3;
	
	private Transform[] navPoints;
	private int nextPoint;												//Номер точки, к которой едем
	
	void Start () {
		List<Transform> points = new List<Transform>();
		GameObject point;
		while((point = GameObject.Find("NavPoint " + (points.Count + 1))) != null)
			points.Add(point.transform);
		navPoints = points.ToArray();
	}
	
	void Update () {
		if(navPoints.Length == 0)
			return;
		
		Vector3 target = navPoints[nextPoint].position;
		target.y = transform.position.y;
		if(Vector3.Distance(transform.position, target) < reachDistance)
			nextPoint = (nextPoint + 1) % navPoints.Length;
		
		target = navPoints[nextPoint].position;
		target.y = transform.position.y;
		transform.LookAt(target);
		rigidbody.velocity = transform.forward * speed;
	}
	
	/// <summary>
	/// Puts the bot on the last point it reached, facing the next, stopped. Before the first point the
	/// last of the loop counts as reached.
	/// </summary>
	public void ReturnToNavPoint() {
		Transform last = navPoints[(nextPoint + navPoints.Length - 1) % navPoints.Length];
		transform.position = last.position;
		transform.LookAt(navPoints[nextPoint].position);
		rigidbody.velocity = Vector3.zero;
	}
}
