using UnityEngine;

public class CheckOut : MonoBehaviour {

	void OnTriggerEnter(Collider col) {
		//Проверяем игрока
		CarPlayer cp = col.transform.root.GetComponent<CarPlayer>();
		if(cp) {
			//Если машина игрока, и она вылетела за пределы дороги, то поворачиваем назад
			cp.ReturnToCheckPoint();
		}
		
		//Проверяем машину ИИ
		CarAI cai = col.transform.root.GetComponent<CarAI>();
		if(cai) {
			//Если машина ИИ, и она вылетела за пределы дороги, то поворачиваем назад
			cai.ReturnToNavPoint();
		}
	}
}
