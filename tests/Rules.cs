/*
 * Checks the rules under the features one at a time: control ordering and touch ownership,
 * joystick clamping, angle wrapping, lobby failure, garage prices, saved progress, sound lookup,
 * steering limits, deciding the race and gears. Facts seed PlayerPrefs or statics where needed and
 * read the components' state directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the features rest on.</summary>
public class Rules
{
	/// <summary>
	/// A bare Control that records its first touch relative to its rect on each frame, so the
	/// mapping can be read raw.
	/// </summary>
	class RelativeProbe : Control
	{
		public Vector2 Relative;

		protected override void Update()
		{
			base.Update();
			if (hasTouches)
				Relative = GetRelativeTouchPosition(0);
		}
	}

	[Fact]
	public void ControlsSortControlStateFirstThenHigherPriority()
	{
		Game.Play(7);
		List<Control> controls = new List<Control>();
		// Each code holds the state in its tens digit and the priority in its units, so 12 is
		// state 1, priority 2. Sorting puts state 0 before state 1 and, within a state, higher
		// priority first: c2, c1, c0, c12, c11, c10.
		foreach (int code in new[] { 10, 2, 12, 0, 1, 11 })
		{
			Control control = new GameObject("c" + code).AddComponent<ControlExample>();
			control.state = (Control.State)(code / 10);
			control.priority = (Control.Priority)(code % 10);
			controls.Add(control);
		}
		controls.Sort(new Control.ControlComparer());
		Assert.Equal(new[] { "c2", "c1", "c0", "c12", "c11", "c10" }, controls.ConvertAll(c => c.name));
	}

	[Fact]
	public void TouchesGoToTheFirstControlAndEndedOrCanceledFingersAreReleased()
	{
		Game.Play(7, "frames 1");
		ButtonControl button = Game.Get<ButtonControl>("ButtonControl");
		RelativeProbe probe = new GameObject("Probe").AddComponent<RelativeProbe>();
		probe.ControlRect = new Rect(100, 100, 200, 100);
		Game.Run("frames 1", "touch 3 Began 1100 100", "touch 4 Began 150 595", "frames 1");
		Assert.True(button.hasTouches);
		Assert.False(Game.Get<DeltaView>("DeltaView").hasTouches);
		// The touch's y is flipped against the 720-pixel height: x (150 - 100) / 200 = 0.25, y
		// (720 - 595 - 100) / 100 = 0.25. The move to 450,545 later gives 1.75 and 0.75, outside
		// the rect, because the finger stays with the control that took it.
		Assert.Equal(new Vector2(0.25f, 0.25f), probe.Relative);
		Game.Run("touch 3 Canceled 1100 100", "touch 4 Moved 450 545", "frames 1");
		Assert.False(button.hasTouches);
		Assert.Equal(new Vector2(1.75f, 0.75f), probe.Relative);
		Game.Run("touch 4 Ended 450 545", "frames 1");
		Assert.False(probe.hasTouches);
	}

	[Fact]
	public void JoystickClampsEachAxisAndTakesTheKeyboardInTheEditor()
	{
		Game.Play(7, "frames 1", "touch 0 Began 200 200", "frames 1", "touch 0 Moved 900 -300", "frames 1");
		JoystickControl joystick = Game.Get<JoystickControl>("JoystickControl");
		// Dragging from 200,200 to 900,-300 overshoots on both axes, and each axis is clamped on
		// its own to 1 and -1.
		Assert.Equal(new Vector2(1, -1), joystick.joyPosition);
		Game.Run("touch 0 Ended 900 -300", "frames 1");
		Assert.Equal(Vector2.zero, joystick.joyPosition);
		Engine.IsEditor = true;
		Game.Run("axis Horizontal 0.5", "frames 1", "axis Horizontal 0");
		Engine.IsEditor = false;
		Assert.Equal(new Vector2(0.5f, 0), joystick.joyPosition);
	}

	[Fact]
	public void OrbitViewWrapsAnAngleBeforeClampingIt()
	{
		Game.Play(8);
		Transform camera = GameObject.Find("OrbitCamera").transform;
		camera.eulerAngles = new Vector3(350, 0, 0);
		Game.Run("frames 1");
		// 350 is read as -10 before the clamp, so the angle stays as it was.
		Assert.Equal(350, camera.eulerAngles.x, 1);
	}

	[Fact]
	public void LobbySplitsButtonsAndStaysDisconnectedWhereNothingListens()
	{
		string shown = Game.Play(5, "frames 2", "show");
		Assert.Contains("Texture 716.8 144 115.2 144 rightCreate", shown);
		Assert.Contains("Texture 1228.8 36 19.2 72 right", shown);
		Game.Run("click 640 396", "frames 2", "type 127.0.0.2", "frames 1");
		string output = Game.Run("click 640 360", "frames 2", "show");
		Assert.Contains("Failed to connect to 127.0.0.2:25000", output);
		Assert.Contains("Label 64 504 384 72 Disconnected", output);
		Assert.Contains("Connect to Server", output);
	}

	[Fact]
	public void GarageCharges1000PerLevelStopsAt10AndSellsNothingOnTooLittleMoney()
	{
		PlayerPrefs.SetInt("money", 3500);
		PlayerPrefs.SetInt("Engine", 3);
		PlayerPrefs.SetInt("Nitro", 10);
		string shown = Game.Play(1, "frames 1", "click 1100 50", "frames 1", "click 200 520", "frames 2", "show");
		Assert.Contains("$ 4000", shown);
		Game.Run("click 900 350", "frames 1");
		// The next Engine level would cost 1000 × 4 = 4000, more than the 3500 saved, so money and
		// level stay; Nitro at its cap of 10 shows no buy button.
		Assert.Equal(3500, Garage.money);
		Assert.Equal(3, PlayerPrefs.GetInt("Engine"));
		shown = Game.Run("click 1050 520", "frames 2", "show");
		Assert.Contains("10 / 10", shown);
		Assert.DoesNotContain("updateBuy", shown);
	}

	[Fact]
	public void ProgressIsNeverLowered()
	{
		PlayerPrefs.SetInt("completed", 5);
		Game.Play(6, "frames 1", "trigger Finish Car", "trigger Finish Car", "frames 2");
		Assert.Equal(InterfaceMode.Win, UserInterface.Instance.Mode);
		// A win here sets progress to 1 from 0, as in the features test, but the saved 5 is kept
		// because progress only rises.
		Assert.Equal(5, PlayerPrefs.GetInt("completed"));
	}

	[Fact]
	public void SoundsArePickedByFragmentAndAForcedSoundMutesTheMusicUntilItHasPlayed()
	{
		Game.Play(6, "frames 1");
		Assert.Contains("PlayClipAtPoint click at (5.0, 0.0, 0.0)", Game.Run(() => SoundPlayer.PlaySound("cli", new Vector3(5, 0, 0))));
		Assert.Contains("No sound founded", Game.Run(() => SoundPlayer.PlaySound("engine")));
		AudioSource music = MusicPlayer.Instance.GetComponent<AudioSource>();
		Time.timeScale = 0;
		SoundPlayer.PlaySound("cli", true);
		Assert.True(music.mute);
		Game.Run("frames 20");
		Assert.True(music.mute);
		Game.Run("frames 10");
		// The music is still muted after 20 frames and unmuted after 30 while time stands still,
		// so that wait ignores the time scale.
		Assert.False(music.mute);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void SteeringWheelIgnoresAnglesFrom720On()
	{
		Game.Play(2, "frames 1");
		SteeringWheel.Angle = 700;
		Game.Run("touch 0 Moved 600 400 30 0", "frames 1");
		// 700 + 30 = 730 reaches 720 and is dropped; 700 - 10 = 690 is taken.
		Assert.Equal(700, SteeringWheel.Angle);
		Game.Run("touch 0 Moved 600 400 -10 0", "frames 1");
		Assert.Equal(690, SteeringWheel.Angle);
	}

	[Fact]
	public void TheFirstCarToRunTheLapsDecidesTheRace()
	{
		Game.Play(6, "frames 1", "trigger Finish Car", "trigger Finish \"Bot 1\"", "trigger Finish \"Bot 2\"");
		Assert.False(GameController.Instance.win || GameController.Instance.loose);
		// Each car's first pass only counts a lap; Bot 2's second pass comes before the car's, so
		// the race is lost.
		Game.Run("trigger Finish \"Bot 2\"", "trigger Finish Car", "frames 1");
		Assert.True(GameController.Instance.loose);
		Assert.False(GameController.Instance.win);
		Assert.Equal(InterfaceMode.Loose, UserInterface.Instance.Mode);
	}

	[Fact]
	public void GearIsTheBandOfTopSpeedThatHoldsTheSpeed()
	{
		Game.Play(2);
		CarPlayer car = Game.Get<CarPlayer>("Car");
		int[] gears = new int[4];
		float[] speeds = { 0, 3.9f, 4.1f, 25 };
		for (int i = 0; i < 4; i++)
		{
			car.rigidbody.velocity = car.transform.forward * speeds[i];
			gears[i] = car.CurrentGear;
		}
		// The gear comes from the velocity when it is read: the step from gear 1 to 2 lies between
		// 3.9 and 4.1, and 25 is in gear 5.
		Assert.Equal(new[] { 1, 1, 2, 5 }, gears);
	}
}
