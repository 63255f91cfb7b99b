using UnityEngine;

public class SparksController : MonoBehaviour {
	public GameObject[] sparks;
	//Искра, если скорость больше minSpeedToGroundSpark и врезался о поверхность
	public GameObject groundSpark;
	//Минимальная скорость для просчета искр при столкновении с землей
	public float minSpeedToGroundSpark;
	
	/*
	Если находим компонент Rigidbody в объекте или в его родителе врезались то создаем обычную искру
	Если скорость больше minSpeedToGroundSpark и врезались в землю то создаем искры для земли
	*/
	void OnCollisionEnter(Collision col) {
		GameObject obj = col.collider.transform.root.gameObject;
		// Any hit on an object whose root has a Rigidbody gives a random spark. Other surfaces
		// spark only above minSpeedToGroundSpark.
		if(obj.rigidbody) {
			// sparks must hold at least one prefab, or indexing fails.
			Instantiate(sparks[Random.Range(0, sparks.Length)], col.contacts[0].point, Quaternion.identity);
		} else if(rigidbody.velocity.magnitude > minSpeedToGroundSpark) {
			Instantiate(groundSpark, col.contacts[0].point, Quaternion.identity);
		}
	}
}
