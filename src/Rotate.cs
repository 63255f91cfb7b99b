/*
 * Draws a background texture and, over it, a texture turned about mainRect's centre plus
 * rotateOffset by an angle mapped linearly from currentValue. ExecuteInEditMode makes it draw in
 * the editor too, so its rects and angles can be tuned there.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Rotate : MonoBehaviour {
	public float currentValue;    
	public float minAngle;
	public float maxAngle;
	public Rect mainRect;
	public Rect backgroundRect;
	public Texture rotatingObjectTexture;
	public Texture2D backgroundTexture;
	
	public Vector2 rotateOffset;
	
	Vector3 centerRotateOfGUI;
	
	void OnGUI()
	{
		centerRotateOfGUI = new Vector2(mainRect.x + mainRect.width/2 + rotateOffset.x, mainRect.y + mainRect.height/2 + rotateOffset.y);

		GUI.DrawTexture(backgroundRect, backgroundTexture);
		
		// A currentValue outside 0..1 leaves the rotating texture undrawn, so only the background
		// shows.
		if(currentValue >= 0 && currentValue <= 1)
		{
			
			Matrix4x4 matrixBackup = GUI.matrix; // Saving matrix
			float angle = (maxAngle-minAngle) * currentValue + minAngle;
			GUIUtility.RotateAroundPivot( angle, centerRotateOfGUI);
			GUI.DrawTexture(mainRect, rotatingObjectTexture);
			GUI.matrix = matrixBackup; // Restoring matrix.
		}
		
	}
}
