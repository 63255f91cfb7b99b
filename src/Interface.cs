using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lazy singleton with screen-based sizes and UI textures. It is built on first use of any static
/// getter.
/// </summary>
public class Interface {
	protected Dictionary<string, Texture2D> textures;
	public static bool BannerShow = false;

	private static Interface instance;

	private Interface () {
		BannerShow = GetBannerFromFile();

		float minSize = Mathf.Min (Screen.width, Screen.height);
		
		//Высоту кнопки строки выбора режима игры и кнопки назад
		_defaultButtonSizeX = minSize / 8;
		
		//Высоту кнопок сложности и режимов
		_defaultButtonSizeY = minSize / 8;
		
		if (BannerShow) {
			//Вычисляем размер банера в пикселах
			_bannerSizeX = Screen.width;
			// Scales a 320x50 banner by the shorter side: 640 gives 100 px.
			_bannerSizeY = (minSize * 50) / 320;
		}
		
		//Загрузка ресурсов
		textures = new Dictionary<string, Texture2D>();
		LoadResources();
	}

	private static Interface Instance {
		get { 
			if(instance == null) {
				instance = new Interface();
				return instance;
			}
			return instance;
		}
	}
	
	//Устанавливаем идентификатор бандла
	public static string BundleID;

	public float _defaultButtonSizeX;

	public static float defaultButtonSizeX { 	//Высоту кнопки строки выбора режима игры и кнопки назад
		get { return Instance._defaultButtonSizeX; }
	}

	public float _defaultButtonSizeY;

	public static float defaultButtonSizeY { 	//Высоту кнопок сложности и режимов
		get { return Instance._defaultButtonSizeY; }
	}
	public float _bannerSizeX;
	
	public static float bannerSizeX {
		get { return Instance._bannerSizeX; }
	}
	
	public float _bannerSizeY;
	
	public static float bannerSizeY {
		get { return Instance._bannerSizeY; }
	}
	
	/*
	 * Получение платной версии только через файл banner в Resources
	 * (т.к на этапе компиляции мы не можем проверить билд, то мы просто 
	 * меняем содержимое файла и запускаем компиляцию)
	 */
	private static bool GetBannerFromFile() {
		try {
			TextAsset res = Resources.Load("banner") as TextAsset;
			// A missing file or text that is not a bool throws, and then the banner stays off.
			return bool.Parse(res.text);
		}catch {
			Debug.LogError("Banner file not found");
		}		
		return false;
	}
	
	private static void SetBundleFromFile() {
		try {
			TextAsset res = Resources.Load("bundle") as TextAsset;
			BundleID = res.text;
		}catch {
			Debug.Log("Can't read bundle id!");
		}
	}
	
	public static void Reinit() {
		// Recomputes sizes from the current screen and loads the textures again.
		instance = new Interface();
	}
	
	private void LoadResources() {
		Object[] objs = Resources.LoadAll("Images/Interface/UI");
		foreach(Object o in objs) {
			// Keys are asset names, so two assets with the same name make Add throw, and a
			// non-texture fails the cast.
			textures.Add(o.name, (Texture2D)o);
		}
	}
	
	public static Texture2D GetTexture(string name) {
		// Throws for a name that is not in Images/Interface/UI.
		return Instance.textures[name];
	}
	
	public static bool IsClosable() {
		return Application.platform != RuntimePlatform.IPhonePlayer;
	}
}
