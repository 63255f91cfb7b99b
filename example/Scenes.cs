// The engine's part: the build's scenes, laid out in code as a designer lays them out in the editor,
// with each object's inspector values. Art is blank placeholders; prefabs are kept out of the scene.
using System;
using UnityEngine;

/// <summary>
/// Each builder runs inside Engine.LoadLevel while building is set, so no Awake is sent until the
/// whole builder has finished and every field below has been assigned.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The order here is the build index: Menu 0, Garage 1, Race 2, Result 3, CarSelect 4, Lobby 5,
	/// Level 6, Controls 7, Orbit 8, which Program's number argument and Lobby's nextSceneID rely
	/// on. Clearing first keeps a second call from adding duplicates.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes.Clear();
		Engine.Scenes.Add(Scene("Menu", Menu));
		Engine.Scenes.Add(Scene("Garage", GarageScene));
		Engine.Scenes.Add(Scene("Race", () => Race(false)));
		Engine.Scenes.Add(Scene("Result", Result));
		Engine.Scenes.Add(Scene("CarSelect", CarSelect));
		Engine.Scenes.Add(Scene("Lobby", Lobby));
		Engine.Scenes.Add(Scene("Level", () => Race(true)));
		Engine.Scenes.Add(Scene("Controls", Controls));
		Engine.Scenes.Add(Scene("Orbit", Orbit));
	}

	static System.Collections.Generic.KeyValuePair<string, Action> Scene(string name, Action build)
	{
		return new System.Collections.Generic.KeyValuePair<string, Action>(name, build);
	}

	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// A 1 by 1 texture whose name is all that tells it apart when inspected.
	/// </summary>
	static Texture2D Art(string name)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.name = name;
		return texture;
	}

	static GUIStyle Style(int fontSize)
	{
		GUIStyle style = new GUIStyle();
		style.fontSize = fontSize;
		style.normal.textColor = Color.white;
		return style;
	}

	/// <summary>
	/// The coordinates are world coordinates even with a parent; the car's Wheel at 0, 1, 0.5 is
	/// that far from a car built at the origin.
	/// </summary>
	static GameObject At(GameObject go, float x, float y, float z, Transform parent = null)
	{
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A GUITexture at screen fractions x, y, its inset a rect of that size centred there.</summary>
	static GUITexture Element(string name, float x, float y, float width, float height, float z = 1, Transform parent = null)
	{
		// The inset is centred on the position: 166 by 79 gives a rect starting at -83, -39.5. z
		// defaults to 1; Result passes 0 for its full-screen backgrounds and leaves its buttons at
		// 1.
		GUITexture element = At(new GameObject(name), x, y, z, parent).AddComponent<GUITexture>();
		element.texture = Art(name);
		element.pixelInset = new Rect(-width / 2, -height / 2, width, height);
		return element;
	}

	static GUIText Text(string name, string text, float x, float y)
	{
		// Labels stand at z 0 with font size 40.
		GUIText label = At(new GameObject(name), x, y, 0).AddComponent<GUIText>();
		label.text = text;
		label.fontSize = 40;
		return label;
	}

	static void Menu()
	{
		// The menu texture is a blank placeholder; MusicPlayer keeps its first instance across
		// later loads.
		Add<MyMenu>("MyMenu").menuTexture = Art("menu");
		Add<MusicPlayer>("MusicPlayer");
	}

	/// <summary>The player's car: body, sparks on collisions, and the wheel with the driver's hands.</summary>
	static GameObject PlayerCar(string name, float topSpeed)
	{
		GameObject car = new GameObject(name);
		// CarPlayer moves the car through the Rigidbody on its own object, so a car without one
		// cannot drive.
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		CarPlayer cp = car.AddComponent<CarPlayer>();
		cp.topSpeed = topSpeed;
		SparksController sparks = car.AddComponent<SparksController>();
		// The sparks are prefabs, kept out of the scene, so they get no messages themselves.
		sparks.sparks = new GameObject[] { Engine.MakePrefab(new GameObject("Spark")) };
		sparks.groundSpark = Engine.MakePrefab(new GameObject("GroundSpark"));
		sparks.minSpeedToGroundSpark = 5;
		// The wheel is a child, so it moves with the car and is turned into a prefab along with
		// it.
		GameObject wheel = At(new GameObject("Wheel"), 0, 1, 0.5f, car.transform);
		wheel.AddComponent<Animation>();
		WheelWithHand hands = wheel.AddComponent<WheelWithHand>();
		hands.cp = cp;
		hands.left = new AnimationClip { name = "left", length = 1 };
		hands.right = new AnimationClip { name = "right", length = 1 };
		return car;
	}

	static GameObject[] CarPrefabs()
	{
		// The two cars differ only in topSpeed, 200 and 300. Each call makes a fresh pair of
		// prefabs that stay out of the scene and through loads, and GameController.Awake
		// instantiates whichever one Garage or CarSelection picked.
		return new GameObject[] { Engine.MakePrefab(PlayerCar("Car A", 200)), Engine.MakePrefab(PlayerCar("Car B", 300)) };
	}

	static void GarageScene()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		Garage garage = Add<Garage>("Garage");
		garage.Cars = CarPrefabs();
		garage.carPosition = new GameObject("CarPosition").transform;
		garage.garageButtonTexture = Art("garageButton");
		garage.updateBackgroundTexture = Art("updateBackground");
		garage.updateFillTexture = Art("updateFill");
		garage.updateBuyTexture = Art("updateBuy");
		garage.playButtonTexture = Art("playButton");
		garage.moveNextTexture = Art("moveNext");
		garage.movePreviousTexture = Art("movePrevious");
		garage.upgradesNames = new string[] { "Engine", "Brakes", "Tires", "Nitro" };
		// One texture per upgrade name in the same order, so index i in both arrays is the same
		// upgrade.
		garage.upgradesButtonsTextures = Array.ConvertAll(garage.upgradesNames, Art);
		garage.textStyle = Style(30);
	}

	/// <summary>
	/// A square track: the cars start at the origin facing +z, the finish just ahead, nav points at the
	/// corners and checkpoints along three sides. level puts UserInterface in place of MyGameMenu.
	/// </summary>
	static void Race(bool level)
	{
		Add<MusicPlayer>("MusicPlayer");
		Add<SoundPlayer>("SoundPlayer");
		// The scene's own car stands at the origin; GameController swaps it for a car picked in
		// the garage or car selection.
		GameObject car = PlayerCar("Car", 200);
		for (int i = 1; i <= 2; i++)
		{
			// Bots stand at x = i * 8 - 12, which is -4 for Bot 1 and 4 for Bot 2, one on each
			// side of the player.
			GameObject bot = At(new GameObject("Bot " + i), i * 8 - 12, 0, 0);
			bot.AddComponent<Rigidbody>();
			bot.AddComponent<Collider>();
			bot.AddComponent<CarAI>();
		}
		// Rows are x, z. CarAI finds the points as NavPoint 1, 2 and so on and stops at the first
		// missing number, so the names must run from 1 without a gap; the loop goes (0, 60), (60,
		// 60), (60, -10), (0, -10) and round again.
		float[,] corners = { { 0, 60 }, { 60, 60 }, { 60, -10 }, { 0, -10 } };
		for (int i = 0; i < 4; i++)
			At(new GameObject("NavPoint " + (i + 1)), corners[i, 0], 0, corners[i, 1]).AddComponent<NavPoint>();
		// Rows are x, z and yaw: each checkpoint sits mid-side facing the way round, 90 along +x,
		// 180 along -z, 270 along -x, so CarPlayer.ReturnToCheckPoint, which copies the rotation,
		// sets the car off in the right direction. CarPlayer's trigger looks for the CheckPoint
		// name prefix.
		float[,] checks = { { 30, 60, 90 }, { 60, 25, 180 }, { 30, -10, 270 } };
		for (int i = 0; i < 3; i++)
		{
			GameObject check = At(new GameObject("CheckPoint " + (i + 1)), checks[i, 0], 0, checks[i, 1]);
			check.transform.eulerAngles = new Vector3(0, checks[i, 2], 0);
			check.AddComponent<Collider>();
			check.AddComponent<CheckPoint>();
		}
		// The finish stands at z 5 on the first side, just ahead of the start.
		GameObject finish = At(new GameObject("Finish"), 0, 0, 5);
		finish.AddComponent<Collider>();
		// playerTform is assigned before GameController's Awake runs, and Awake reads it to place
		// a picked car.
		finish.AddComponent<GameController>().playerTform = car.transform;
		Add<Collider>("CheckOut").gameObject.AddComponent<CheckOut>();

		// With the car at the origin facing +z, SmoothFollow's defaults, distance 10 and height 5,
		// want exactly (0, 5, -10), so the camera starts without easing.
		GameObject camera = At(new GameObject("Main Camera"), 0, 5, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>().Target = car.transform;
		camera.AddComponent<CameraRotator>();
		camera.AddComponent<GUILayer>();

		// The Level scene builds the same track; only the interface differs.
		if (level)
		{
			UserInterface ui = Add<UserInterface>("UserInterface");
			ui.CompletedLevelStore = true;
			ui.GarageScene = string.Empty;
		}
		else
		{
			MyGameMenu menu = Add<MyGameMenu>("MyGameMenu");
			menu.Pause = Element("Pause", 0.985f, 0.945f, 166, 79);
			menu.Home = Element("Home", 0.06f, 0.95f, 128, 72);
			// Pause and Home start inactive, so Engine sends them no Awake and leaves them out of
			// ActiveObjects.
			menu.Pause.gameObject.SetActive(false);
			menu.Home.gameObject.SetActive(false);
			menu.Resume = Element("Resume", 0.45f, 0.45f, 256, 144).gameObject;
			menu.Home2 = Element("Home2", 0.75f, 0.45f, 256, 144).gameObject;
			menu.GoText = Text("GoText", "GO!", 0.5f, 0.6f).gameObject;
			menu.gameMenuTexture = Art("gameMenu");
			menu.speedArrowTexture = Art("speedArrow");
			// The speed needle sweeps from -120 to 120 degrees.
			menu.minAngle = -120;
			menu.maxAngle = 120;
		}
		Add<SteeringWheel>("SteeringWheel").texture = Art("steeringWheel");
		// The arrow hangs 50 above the track; GameController.Awake retargets it when a picked car
		// replaces the scene car.
		MiniMapArrow arrow = At(new GameObject("MiniMapArrow"), 0, 50, 0).AddComponent<MiniMapArrow>();
		arrow.texture = Art("arrow");
		arrow.target = car.transform;
		At(new GameObject("Arrow"), 0, 50, 0, arrow.transform).AddComponent<Renderer>();
	}

	static void Result()
	{
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<GUILayer>();
		WinOrLostScript result = Add<WinOrLostScript>("WinOrLostScript");
		result.Cameraa = camera;
		// Full-screen backgrounds, 1280 by 720 with this Screen, at z 0 under the buttons at 1.
		result.WinBG = Element("WinBG", 0.5f, 0.5f, Screen.width, Screen.height, 0).gameObject;
		result.WinObject = new GameObject("WinObject");
		// The home and retry buttons are children of WinObject or LostObject, so activating either
		// parent shows its pair.
		Element("WinHome", 0.3f, 0.2f, 200, 100, 1, result.WinObject.transform);
		Element("WinRetry", 0.7f, 0.2f, 200, 100, 1, result.WinObject.transform);
		result.LostBG = Element("LostBG", 0.5f, 0.5f, Screen.width, Screen.height, 0).gameObject;
		result.LostObject = new GameObject("LostObject");
		Element("LostHome", 0.3f, 0.2f, 200, 100, 1, result.LostObject.transform);
		Element("LostRetry", 0.7f, 0.2f, 200, 100, 1, result.LostObject.transform);
	}

	static void CarSelect()
	{
		SwipeControl swipe = Add<SwipeControl>("SwipeControl");
		GameObject camera = At(new GameObject("Main Camera"), 0, 5, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>();
		CarSelection selection = Add<CarSelection>("CarSelection");
		selection.swipeControl = swipe;
		// Transforms and prefabs line up by index: Car A at x -5 and Car B at 5 match the prefabs
		// Car A and Car B.
		selection.cars = new Transform[] { At(new GameObject("Car A"), -5, 0, 0).transform, At(new GameObject("Car B"), 5, 0, 0).transform };
		selection.carsPrefabs = CarPrefabs();
		selection.leftArrowTex = Art("leftArrow");
		selection.rightArrowTex = Art("rightArrow");
		SelectButton select = Add<SelectButton>("SelectButton");
		select.SlectButton = Art("select");
		select.SelectButtonStyle = new GUIStyle();
		select.Loading = Text("Loading", "Loading...", 0.5f, 0.5f).gameObject;
	}

	static void Lobby()
	{
		GameObject go = new GameObject("NetworkLoader");
		go.AddComponent<NetworkView>();
		NetworkLoader loader = go.AddComponent<NetworkLoader>();
		// Scene 2 is Race in Register's order.
		loader.nextSceneID = 2;
		loader.textStyle = Style(30);
		loader.smallTextStyle = Style(20);
		loader.rightCreateButtonPart = Art("rightCreate");
		loader.rightJoinButtonPart = Art("rightJoin");
		loader.leftButtonPart = Art("left");
		loader.middleButtonPart = Art("middle");
		loader.rightButtonPart = Art("right");
	}

	/// <summary>The touch controls with TouchController, and the small widgets.</summary>
	static void Controls()
	{
		TouchController touch = Add<TouchController>("TouchController");
		ButtonControl button = Add<ButtonControl>("ButtonControl");
		// Pixel rects on the 1280 by 720 screen: this button covers x 1080 to 1230 and y 520 to
		// 670, and the repeat button sits left of it at 900 to 1050 in the same row.
		button.ControlRect = new Rect(1080, 520, 150, 150);
		button.priority = Control.Priority.High;
		button.buttonTexture = Art("button");
		RepeatButtonControl repeat = Add<RepeatButtonControl>("RepeatButtonControl");
		repeat.ControlRect = new Rect(900, 520, 150, 150);
		repeat.priority = Control.Priority.Middle;
		repeat.buttonTexture = Art("repeatButton");
		JoystickControl joystick = Add<JoystickControl>("JoystickControl");
		joystick.joyTexture = Art("joystick");
		joystick.joyCenter = new Vector2(0.15f, 0.75f);
		joystick.radius = 0.1f;
		DeltaView delta = Add<DeltaView>("DeltaView");
		delta.state = Control.State.World;
		delta.sense = 1;
		// TouchController is given the joystick, DeltaView and ControlExample.
		touch.Controls = new Control[] { joystick, delta, Add<ControlExample>("ControlExample") };

		Add<InterfaceChildExample>("InterfaceChildExample");
		Rotate gauge = Add<Rotate>("Rotate");
		gauge.currentValue = 0.5f;
		gauge.minAngle = -90;
		gauge.maxAngle = 90;
		gauge.mainRect = new Rect(40, 40, 20, 100);
		gauge.backgroundRect = new Rect(0, 0, 100, 150);
		gauge.rotatingObjectTexture = Art("gaugeNeedle");
		gauge.backgroundTexture = Art("gauge");
		TextBlinker blinker = Add<TextBlinker>("TextBlinker");
		blinker.Text = "Blink";
		blinker.TextRect = new Rect(540, 20, 200, 50);
		blinker.Style = Style(30);
		blinker.Speed = 0.5f;
		ScoresTextScript scores = At(new GameObject("ScoresText"), 0.5f, 0.5f, 0).AddComponent<ScoresTextScript>();
		scores.Scores = 100;
		scores.Speed = 0.1f;
		scores.Lifetime = 2;
		BackTextMaker shadowed = Text("BackText", "Shadow", 0.5f, 0.8f).gameObject.AddComponent<BackTextMaker>();
		// Shadow is a second GUIText, a child at the same place as BackText, which carries
		// BackTextMaker.
		At(new GameObject("Shadow"), 0.5f, 0.8f, 0, shadowed.transform).AddComponent<GUIText>();
		// The background gets a zero-size inset at z 0.
		Element("Background", 0.5f, 0.5f, 0, 0, 0).gameObject.AddComponent<backgroundResizer>();
	}

	/// <summary>OrbitView on its own: beside DeltaView, a second full-screen view would take all its touches.</summary>
	static void Orbit()
	{
		// The camera stands 10 back from OrbitTarget at the origin.
		OrbitView orbit = At(new GameObject("OrbitCamera"), 0, 0, -10).AddComponent<OrbitView>();
		orbit.state = Control.State.World;
		orbit.priority = Control.Priority.Middle;
		orbit.target = new GameObject("OrbitTarget").transform;
		orbit.xSpeed = 250;
		orbit.ySpeed = 120;
		orbit.yMinLimit = -20;
		orbit.yMaxLimit = 80;
		Add<TouchController>("TouchController").Controls = new Control[] { orbit };
	}
}
