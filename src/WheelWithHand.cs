using UnityEngine;

public class WheelWithHand : MonoBehaviour {
	public CarPlayer cp;								//Ссылка на машину
	public AnimationClip left;							//Указывает что игрок повернул руль влево
	public AnimationClip right;							//Указывает что игрок повернул руль вправо
	private Animation anim;
	
	void Start () {
		anim = animation;
		
		//Добавляем анимации руля
		anim.AddClip(left, left.name);
		anim.AddClip(right, right.name);
	}
	
	void Update () {
		//Если игрок поворачает вправо, то проигрываем анимации руля поворачиваемого вправо
		//иначе влево
		if(cp.steer > 0.0f) {
			// The steer value picks the frame: steer 0.5 on a 2 s clip shows the frame at 1 s.
			anim[right.name].time = cp.steer * right.length;
			// Speed 0 holds that frame, so the wheel pose tracks steer each frame.
			anim[right.name].speed = 0;
			anim.Play(right.name);
		}else {
			anim[left.name].time = Mathf.Abs(cp.steer) * left.length;
			anim[left.name].speed = 0;
			anim.Play(left.name);
		}
	}
}
