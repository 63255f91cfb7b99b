/*
 * Shows a score as floating text that rises at Speed units per second and destroys its object once
 * Lifetime seconds have passed.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class ScoresTextScript : MonoBehaviour {
	public float Speed;
	public float Lifetime;
	public int Scores;
	
	private float currentLifetime;
	
	// Use this for initialization
	void Start () {
		currentLifetime = 0;
		string scores = string.Empty;
		// Positive scores get a plus sign, zero shows as 0, and negative scores keep their own
		// minus sign.
		if (Scores > 0)
			scores += "+";
		scores += Scores.ToString();
		GetComponent<GUIText>().text = scores;
	}
	
	// Update is called once per frame
	void Update () {
		if (currentLifetime > Lifetime)
		{
			Destroy(this);
			Destroy(gameObject);
		}
		else
		{
			currentLifetime += Time.deltaTime;
			transform.position = transform.position + new Vector3(0, Speed * Time.deltaTime, 0);
		}
	}
}
