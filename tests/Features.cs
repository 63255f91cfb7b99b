/*
 * Plays each feature end to end: a fact loads a scene through Game.Play, drives it with typed
 * commands such as frames, click, touch, trigger and show, and then checks the printed text and
 * live objects found by name. Later Game.Run calls carry on in the same scene, so state builds up
 * from step to step. The garage and lobby facts also start the game as separate processes with
 * their own working directory, so saved data and networking cross process lines.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>One test a feature, each played through the example's scenes and typed commands.</summary>
public class Features
{
	[Fact]
	public void MenuPlayOpensTheRace()
	{
		string shown = Game.Play(0, "frames 2", "show");
		Assert.Contains("Texture 0 0 1280 720 menu", shown);
		Assert.Equal(3, Regex.Matches(shown, "Button").Count);
		Game.Run("click 640 650", "frames 1");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void GarageSellsUpgradesKeptOverARestartAndItsCarRaces()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "money\t1500\n");
		string first = Game.Output(Game.Start(dir, "1", "frames 2", "click 1100 50", "frames 2", "click 200 520", "frames 2",
			"click 900 350", "frames 2", "click 900 350", "frames 2", "show"));
		// The first level costs 1000, leaving 1500 - 1000 = 500; the second click at the same
		// point finds 500 below the next price of 2000 and buys nothing, so the level stays at 1 /
		// 10.
		Assert.Contains("Label 11.3 11.3 640 72 $ 500", first);
		Assert.Contains("1 / 10", first);
		string second = Game.Output(Game.Start(dir, "1", "frames 2", "click 1100 50", "frames 2", "click 1200 330", "frames 2",
			"click 200 520", "frames 2", "show", "click 1100 50", "frames 2", "click 640 530", "frames 3", "inspect \"Car B(Clone)\""));
		// After the restart, $500 and the next price of $2000 show that both the money and the
		// bought level were read back from the file; the race then runs with a clone of the
		// selected car.
		Assert.Contains("$ 500", second);
		Assert.Contains("Label 275.2 338.4 384 97.2 $ 2000", second);
		Assert.Contains("scene 2 Race", second);
		Assert.Contains("topSpeed: 300", second);
	}

	[Fact]
	public void CarSelectionPicksByArrowAndSwipeAndSelectStartsTheRace()
	{
		// A swipe from x 900 to x 500 moves on to the next car, which the camera follows; the
		// arrow click at 100,300 goes back.
		Game.Play(4, "frames 2", "touch 0 Began 900 300", "frames 1", "touch 0 Ended 500 300", "frames 1");
		Assert.Equal("Car B", Game.Get<SmoothFollow>("Main Camera").Target.name);
		Game.Run("click 100 300", "frames 1");
		Assert.Equal("Car A", Game.Get<SmoothFollow>("Main Camera").Target.name);
		Assert.Contains("Loading: Loading...", Game.Run("click 700 650", "frames 1", "show"));
		// Loading keeps scene 4 for at least 40 frames and reaches the race within 60.
		Game.Run("frames 40");
		Assert.Equal(4, Application.loadedLevel);
		Game.Run("frames 20");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("Car A(Clone)", GameController.Instance.playerTform.name);
		Assert.Same(GameController.Instance.playerTform, Game.Get<SmoothFollow>("Main Camera").Target);
	}

	[Fact]
	public void RaceCarDrivesSteersLeavesTheRoadAndSparks()
	{
		string output = Game.Play(2, "frames 100");
		CarPlayer car = Game.Get<CarPlayer>("Car");
		Assert.InRange(car.RelativeSpeed, 7.5f, 8.5f);
		Assert.InRange(Vector3.Distance(GameObject.Find("Main Camera").transform.position, car.transform.position), 5, 15);
		// A 45-pixel horizontal drag sets steering to one half, and the Wheel object reports
		// playing right at that same 0.5.
		Game.Run("touch 0 Moved 600 400 45 0", "frames 2");
		Assert.Equal(0.5f, car.steer, 2);
		Assert.Contains("playing: right at 0.5", Game.Run("inspect Wheel"));
		Game.Run("frames 50");
		Assert.True(car.transform.eulerAngles.y > 10);
		Assert.Equal(car.transform.position.x, GameObject.Find("MiniMapArrow").transform.position.x, 2);
		// Passing CheckPoint 2 and then leaving the road puts the car back at (60, 0, 25),
		// standing still.
		Game.Run("trigger Car \"CheckPoint 2\"", "trigger CheckOut Car");
		Assert.Equal(new Vector3(60, 0, 25), car.transform.position);
		Assert.Equal(0, car.RelativeSpeed);
		Game.Run("collide Car \"Bot 1\"", "frames 1");
		Assert.Contains("Spark(Clone)", Game.Run("objects"));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void BotsGoRoundTheirNavPointsAndComeBackToTheLastOne()
	{
		Game.Play(2, "frames 300");
		Transform bot = GameObject.Find("Bot 1").transform;
		// After 300 frames the bot is past x 10 and z 55 on its way round; leaving the road
		// returns it to (0, 0, 60) facing 90 degrees.
		Assert.True(bot.position.x > 10 && bot.position.z > 55);
		Game.Run("trigger CheckOut \"Bot 1\"");
		Assert.Equal(new Vector3(0, 0, 60), bot.position);
		Assert.Equal(90, bot.eulerAngles.y, 1);
	}

	[Fact]
	public void HudPausesResumesAndGoesHome()
	{
		Game.Play(2, "frames 2");
		MyGameMenu menu = Game.Get<MyGameMenu>("MyGameMenu");
		string output = Game.Run("click 1200 30", "frames 1");
		Assert.Contains("HZInterstitialAd.show default", output);
		Assert.Equal(0, Time.timeScale);
		Assert.True(menu.Resume.activeInHierarchy && menu.Home2.activeInHierarchy);
		// Frames keep running while time is stopped, and GoText appears during the pause.
		Game.Run("frames 100");
		Assert.True(menu.GoText.activeInHierarchy);
		Game.Run("click 500 400", "frames 100");
		Assert.Equal(1, Time.timeScale);
		Assert.False(menu.Resume.activeInHierarchy || menu.GoText.activeInHierarchy);
		Assert.Contains("speedArrow rotated", Game.Run("show"));
		// Going home from the pause menu loads scene 0 with time running again, and the 51 frames
		// after pressing Play show the car gaining speed in the new race.
		Game.Run("click 1200 30", "frames 1", "click 50 30", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Game.Run("click 640 650", "frames 51");
		Assert.True(Game.Get<CarPlayer>("Car").RelativeSpeed > 3);
	}

	[Fact]
	public void TwoLapsWinAndABotFirstLoses()
	{
		// One pass of the finish is only a lap, so the race stays loaded; the second pass wins and
		// loads scene 3.
		Game.Play(2, "frames 1", "trigger Finish Car", "frames 1");
		Assert.Equal(2, Application.loadedLevel);
		Game.Run("trigger Finish Car", "frames 1", "frames 1");
		Assert.True(MyGameMenu.IsPlayerWin);
		ShowsArt("Win", "Lost");
		Game.Run("click 896 576", "frames 1");
		Game.Run("frames 1", "trigger Finish \"Bot 2\"", "trigger Finish \"Bot 2\"", "frames 2");
		Assert.False(MyGameMenu.IsPlayerWin);
		ShowsArt("Lost", "Win");
		Game.Run("touch 0 Began 384 144", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so a hidden set may still exist as long as it is not
	/// active.
	/// </summary>
	static void ShowsArt(string shown, string hidden)
	{
		Assert.Equal(3, Application.loadedLevel);
		foreach (string part in new[] { "BG", "Object", "Home", "Retry" })
		{
			Assert.NotNull(GameObject.Find(shown + part));
			Assert.Null(GameObject.Find(hidden + part));
		}
	}

	[Fact]
	public void LevelInterfacePausesWinsAndLoses()
	{
		PlayerPrefs.SetInt("completed", 0);
		string shown = Game.Play(6, "frames 2", "show");
		Assert.Contains("Texture 0 607.5 1280 112.5 banner", shown);
		// The point 750,360 is Play in the pause menu and, after a win, loads scene 2; 640,360
		// restarts after a loss, and 527,360 in the menu goes to scene 0.
		Assert.Contains("AudioSource.PlayClipAtPoint click", Game.Run("click 1200 60", "frames 2"));
		shown = Game.Run("show");
		Assert.Contains("MenuButton", shown);
		Assert.Contains("RestartButton", shown);
		Assert.Contains("PlayButton", shown);
		Assert.Equal(0, Time.timeScale);
		Game.Run("click 750 360", "frames 1");
		Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
		Game.Run("key Escape", "frames 1");
		Assert.Equal(InterfaceMode.GameMenu, UserInterface.Instance.Mode);
		Game.Run("click 750 360", "frames 1", "trigger Finish Car", "trigger Finish Car", "frames 1");
		Assert.Contains("You won!", Game.Run("show"));
		Assert.Equal(1, PlayerPrefs.GetInt("completed"));
		Game.Run("click 750 360", "frames 1");
		Assert.Equal(2, Application.loadedLevel);
		Game.Play(6, "frames 1", "trigger Finish \"Bot 1\"", "trigger Finish \"Bot 1\"", "frames 1");
		Assert.Contains("Game Over!", Game.Run("show"));
		Game.Run("click 640 360", "frames 1");
		Assert.Equal(6, Application.loadedLevel);
		Game.Run("frames 1", "key Escape", "frames 1", "click 527 360", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LobbyHostStartsTheGameOnItsClient()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// The host gets all its commands at once; its waits of 6 and 1 seconds give this client
		// time to join before it prints its screen and starts the game.
		System.Diagnostics.Process host = Game.Start(dir, "5", "frames 2", "click 640 216", "frames 2", "wait 6", "show", "click 640 504", "frames 2", "wait 1");
		Game.Play(5, "frames 2", "click 640 396", "frames 2", "type 127.0.0.1", "frames 1");
		// The host process may not be listening yet, so connecting is retried every 250 ms for up
		// to 10 seconds.
		for (int i = 0; i < 40 && !Network.isClient; i++)
		{
			Thread.Sleep(250);
			Game.Run("click 640 360", "frames 2");
		}
		Assert.Contains("Wait while server starting the game", Game.Run("show"));
		for (int i = 0; i < 40 && Application.loadedLevel != 2; i++)
			Game.Run("wait 0.25");
		Assert.Equal(2, Application.loadedLevel);
		string hosted = Game.Output(host);
		Assert.Equal(2, Regex.Matches(hosted, "LayoutLabel .* 127.0.0.1").Count);
		Assert.Contains("scene 2 Race", hosted);
	}

	[Fact]
	public void TouchControllerGivesEachTouchToItsControl()
	{
		Game.Play(7, "frames 1", "touch 0 Began 220 200", "touch 1 Began 950 150", "touch 2 Began 400 400", "frames 1",
			"touch 0 Moved 220 200", "touch 1 Stationary 950 150", "touch 2 Moved 410 390 10 -10", "frames 1");
		Vector2 joystick = Game.Get<JoystickControl>("JoystickControl").joyPosition;
		Assert.Equal(0.389f, joystick.x, 3);
		Assert.Equal(0.278f, joystick.y, 3);
		Assert.True(Game.Get<RepeatButtonControl>("RepeatButtonControl").isPressed);
		// A drag of (10, -10) reads as (10, 10), so the delta view's y runs opposite to the
		// touch's.
		Assert.Equal(new Vector2(10, 10), Game.Get<DeltaView>("DeltaView").delta);
		Game.Run("touch 1 Ended 950 150", "frames 1", "frames 1");
		Assert.False(Game.Get<RepeatButtonControl>("RepeatButtonControl").isPressed);
		Game.Play(8, "frames 1", "touch 0 Began 400 400", "frames 1", "touch 0 Moved 410 400 10 0", "frames 1");
		Assert.Equal(50, GameObject.Find("OrbitCamera").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void SoundsAndMusicPlay()
	{
		Assert.Contains("AudioSource MusicPlayer plays track1", Game.Play(6, "frames 1"));
		Assert.Contains("AudioSource SoundPlayer plays click", Game.Run("send SoundPlayer PlayLoopSound click"));
		// A loop sound that is already playing is not started again, neither 20 nor 120 frames
		// later.
		Assert.DoesNotContain("plays", Game.Run("send SoundPlayer PlayLoopSound click", "frames 20", "send SoundPlayer PlayLoopSound click"));
		Assert.DoesNotContain("plays", Game.Run("frames 100", "send SoundPlayer PlayLoopSound click"));
	}

	[Fact]
	public void CameraRotatorWobblesOnceAndStops()
	{
		string output = Game.Play(2, "frames 2", "collide Car \"Bot 1\"");
		Transform camera = GameObject.Find("Main Camera").transform;
		float least = 0, most = 0;
		for (int i = 0; i < 1000; i++)
		{
			Game.Run("frames 1");
			// Maps eulerAngles' 0 to 360 range onto -180 to 180, so 358 becomes -2.
			float roll = camera.eulerAngles.z > 180 ? camera.eulerAngles.z - 360 : camera.eulerAngles.z;
			least = Mathf.Min(least, roll);
			// The negated Min of negatives gives the largest roll seen so far.
			most = -Mathf.Min(-most, -roll);
		}
		Assert.True(least < -2 && most > 2);
		Assert.Equal(0, camera.eulerAngles.z > 180 ? camera.eulerAngles.z - 360 : camera.eulerAngles.z, 1);
		Assert.Single(Regex.Matches(output, "Handheld.Vibrate"));
	}

	[Fact]
	public void WidgetsDrawAndFade()
	{
		string shown = Game.Play(7, "frames 2", "show");
		Assert.Contains("Button 426 240 426 240 TEST", shown);
		Assert.Contains("Texture 40 40 20 100 gaugeNeedle", shown);
		Assert.Contains("ScoresText: +100", shown);
		Assert.Contains("GUITexture 0 0 1280 720 Background", shown);
		Assert.Equal(Color.black, Game.Get<GUIText>("Shadow").color);
		Assert.Equal("Shadow", Game.Get<GUIText>("Shadow").text);
		Assert.Contains("Label 540 20 200 50 Blink", shown);
		string objects = Game.Run("frames 110", "objects");
		Assert.DoesNotContain("TextBlinker", objects);
		Assert.DoesNotContain("ScoresText", objects);
	}

	[Fact]
	public void EditorNumbersAnAddedCheckPoint()
	{
		// CheckPoint.count is reset so the first added checkpoint is named 1; NavPoint.count is
		// not, so its name is checked against whatever count earlier tests left.
		CheckPoint.count = 0;
		Game.Play(7);
		Engine.IsEditor = true;
		Game.Run("add CheckPoint CheckPoint", "add NavPoint NavPoint", "frames 1");
		Engine.IsEditor = false;
		Assert.NotNull(GameObject.Find("CheckPoint 1"));
		Assert.NotNull(GameObject.Find("NavPoint " + NavPoint.count));
	}
}
