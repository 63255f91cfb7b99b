/*
 * Loads the scene with build index i + 1, asynchronously only under a Pro license.
 */
using UnityEngine;

public class LevelLoader {
	public static void LoadLevel(int i) {
		if(Application.HasProLicense()) {
			Application.LoadLevelAsync(i + 1);
		}else {
			Application.LoadLevel(i + 1);
		}
	}
}
