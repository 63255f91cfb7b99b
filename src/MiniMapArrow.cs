/*
 * Keeps a minimap arrow over its target each frame by copying the target's x, z and yaw while
 * keeping its own height.
 */
using UnityEngine;

public class MiniMapArrow : MonoBehaviour {
	public Texture2D texture;
	public Transform target;
	private Transform tform;

	void Start () {
		tform = transform;
		GetComponentInChildren<Renderer>().material.mainTexture = texture;
	}
	
	void Update () {
		tform.position = new Vector3(target.position.x, tform.position.y,  target.position.z);

		//Поворачиваемся в одну сторону с машиной
		tform.rotation = Quaternion.Euler(tform.eulerAngles.x, target.eulerAngles.y, tform.eulerAngles.z);
	}
}
