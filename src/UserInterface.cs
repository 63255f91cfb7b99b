/*
 * In-game interface built on ParentInterface. OnGUI switches on Mode to draw a pause button, a
 * pause menu, or the win or game-over screen, then draws corner and centre text. The pause menu
 * and result screens set Time.timeScale from public fields, and a win can store the highest
 * completed level in PlayerPrefs under "completed".
 */
using UnityEngine;

public class UserInterface : ParentInterface
{
	public static UserInterface Instance;
	
	public bool ShowOldScores;
	
	public bool CompletedLevelStore;
	public int LevelNumber = 1;
	public string GarageScene;
	public int OldScores;
	//---TEXTURES--
	Texture2D PlayButton;
	Texture2D NextLevelButton;
	Texture2D PauseButton;
	Texture2D MenuButton;
	Texture2D RestartButton;
	//---TEXTURES--
	
	public float PauseTimeScale = 0;
	public float WinTimeScale = 0;
	public float GameOverTimeScale = 0;
	
	void Awake()
	{
		// Resetting timeScale to 1 means a scene reloaded from a paused or result screen starts
		// running. It also keeps the screen awake and starts a random track when a MusicPlayer
		// exists.
		Instance = this;
		if (MusicPlayer.Instance != null)
		{
			MusicPlayer.Instance.PlayRandomTrack();
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Time.timeScale = 1;
	}
	
	public override void Start ()
	{
		base.Start ();
		Mode = InterfaceMode.Game;
		
		Load();
	}
	
	
	void Load()
	{
		Banner = Interface.GetTexture("banner");
		PlayButton = Interface.GetTexture("PlayButton");
		// Next level reuses the Play image.
		NextLevelButton = PlayButton;
		PauseButton = Interface.GetTexture("PauseButton");
		MenuButton = Interface.GetTexture("MenuButton");
		RestartButton = Interface.GetTexture("RestartButton");
	}
		
	void DrawCommonInfo()
	{
		if (LeftUpText != string.Empty)
			ShadowLabel(leftTextRect, LeftUpText, TextAnchor.MiddleLeft);
		if (CenterText != string.Empty)
			ShadowLabel(topTextRect, CenterText);
	}
	
	void OnWin()
	{
		// OnWin runs on every OnGUI call while in Win mode, so saving and timeScale are repeated
		// each call. SaveProgress writes only when LevelNumber is higher than the stored value.
		if (CompletedLevelStore)
			SaveProgress();
		Time.timeScale = WinTimeScale;
		ShadowLabel(centerTextRect, Localizator.GetString("You won!"));
		if (GUI.Button(centerLeftButton, MenuButton, defaultStyle))
		{
			SoundPlayer.PlaySound("click");
			Application.LoadLevel(0);
		}
		if (GUI.Button(centerButton, RestartButton, defaultStyle))
		{
			SoundPlayer.PlaySound("click");
			Application.LoadLevelAsync(Application.loadedLevel);
		}
		// With a garage scene name set, Next goes there. Otherwise it loads the build index after
		// LevelNumber, and the button is hidden unless LevelNumber + 1 is below the scene count.
		if(GarageScene != string.Empty)
		{
			if (GUI.Button(centerRightButton, NextLevelButton, defaultStyle))
			{
				SoundPlayer.PlaySound("click");
				Application.LoadLevel(GarageScene);
			}
		}
		else if (LevelNumber + 1 < Application.levelCount)
		if (GUI.Button(centerRightButton, NextLevelButton, defaultStyle))
		{
			SoundPlayer.PlaySound("click");
			Application.LoadLevelAsync(LevelNumber + 1);
		}
	}
	
	void OnGameOver()
	{
		Time.timeScale = GameOverTimeScale;
		
		ShadowLabel(centerTextRect, Localizator.GetString("Game Over!"));
		
		if (GUI.Button(centerLeftButton, MenuButton, defaultStyle))
			Application.LoadLevel(0);
		if (GUI.Button(centerButton, RestartButton, defaultStyle))
			Application.LoadLevel(Application.loadedLevel);		
	}
	
	void SaveProgress()
	{
		// GetInt returns 0 for a missing key, so a first win at level 1 stores 1. Replaying a
		// lower level leaves the stored value alone.
		int progress = PlayerPrefs.GetInt("completed");
		if(progress < LevelNumber)
		{
			PlayerPrefs.SetInt("completed", LevelNumber);
			PlayerPrefs.Save();
		}
	}
	
	void DrawMenu()
	{
		// This runs on every frame the menu is drawn. Restart reloads without restoring timeScale,
		// and Awake then sets it to 1.
		Time.timeScale = PauseTimeScale;
		
		if (GUI.Button(centerLeftButton, MenuButton, defaultStyle))
		{
			Time.timeScale = 1;
			Application.LoadLevel(0);
		}
		if (GUI.Button(centerButton, RestartButton, defaultStyle))
			Application.LoadLevel(Application.loadedLevel);
		if (GUI.Button(centerRightButton, PlayButton, defaultStyle))
		{
			SoundPlayer.PlaySound("click");
			Time.timeScale = 1;
			Mode = InterfaceMode.Game;
		}
	}
	
	void DrawPauseButton()
	{
		if (GUI.Button(rightTopButton, PauseButton, defaultStyle))
		{
			SoundPlayer.PlaySound("click");
			Mode = InterfaceMode.GameMenu;
		}
	}
	
	public override void OnGUI ()
	{
		// base.OnGUI runs first, so the parent's drawing sits beneath these buttons.
		base.OnGUI ();
		
		switch (Mode)
		{
			case InterfaceMode.Game:
			{
				DrawPauseButton();
				break;
			}
			case InterfaceMode.GameMenu:
			{
				DrawMenu();
				break;
			}
			case InterfaceMode.Win:
			{
				OnWin ();
				break;
			}
			case InterfaceMode.Loose:
			{
				OnGameOver();
				break;
			}
		}
		DrawCommonInfo();
	}
	
	public override void Update ()
	{
		// Escape opens the pause menu during play; in any other mode it loads scene 0.
		if (Input.GetKeyDown(KeyCode.Escape))
			if (Mode == InterfaceMode.Game)
			{
				Mode = InterfaceMode.GameMenu;
			}
			else
			{
				Application.LoadLevel(0);
			}
	}
}
