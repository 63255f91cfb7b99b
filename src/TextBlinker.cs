/*
 * Draws a label that fades out by lowering its style's alpha by Speed per second, then destroys
 * its object once alpha reaches zero. With no Style, it does nothing.
 */
using UnityEngine;

public class TextBlinker : MonoBehaviour {
	public string Text;
	public Rect TextRect;
	public GUIStyle Style;
	
	public float Speed;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Style != null)
		{
			if (Style.normal.textColor.a > 0)
			{
				Style.normal.textColor = new Color(
					Style.normal.textColor.r,
					Style.normal.textColor.g,
					Style.normal.textColor.b,
					Style.normal.textColor.a - (Speed * Time.deltaTime)
					);
			}
			else
				Destroy(gameObject);
		}
	}
	
	void OnGUI()
	{
		if (Style != null)
		{
			GUI.Label(TextRect, Text, Style);
		}
	}
}
