/*
 * Numbers newly placed nav points in the editor; in builds the component removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NavPoint : MonoBehaviour {
	public static int count;
	void Start () {
		if(Application.isEditor) {
			if(name == "NavPoint") {
				count++;
				name = "NavPoint " + count;
			}
		}else {
			Destroy(this);
		}
	}
}
