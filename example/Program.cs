// The start: plays the engine's other part, the scenes and the player's input. It builds the
// objects the scripts look up, then turns each typed command into touches, keys and collisions.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Builds the menu scene and passes each line of standard input to Run until input ends. It
	/// then calls Engine.Quit, which sends OnApplicationQuit and writes PlayerPrefs to its file.
	/// </summary>
	public static void Main(string[] args)
	{
		// Set before Start builds the first scene, so every script reads this platform from its
		// first Awake on; any other argument is ignored.
		if (args.Contains("--android")) Application.platform = RuntimePlatform.Android;
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
		Engine.Quit();
	}

	/// <summary>
	/// Registers both builders under the names that LoadScene and Application.LoadLevel look up,
	/// then opens the menu. A second call clears the scene and rebuilds the menu with the same
	/// PlayerPrefs.
	/// </summary>
	public static void Start()
	{
		Engine.Scenes["MainMenu"] = MainMenu;
		Engine.Scenes["Game"] = Game;
		Engine.LoadScene("MainMenu");
	}

	/// <summary>
	/// The parent is set before localPosition because the parent setter keeps the world position,
	/// so x, y and z count from the parent. Example: Level3 at x 60 under the strip at -100 lands
	/// at world x -40.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static GameObject Box(GameObject o, float width = 20, float height = 20)
	{
		o.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		return o;
	}

	/// <summary>
	/// At z -1 a button's box front is at -1.5, ahead of the strip (-0.5) and the levels (0.5),
	/// since RaycastAll puts the nearest front first.
	/// </summary>
	static GameObject Button(string name, GameObject panel, float x, float y)
	{
		var o = Box(Make(name, x, y, -1, panel));
		o.AddComponent<DialogButton>();
		return o;
	}

	static void MainMenu()
	{
		Console.WriteLine("== scene MainMenu");
		var camera = Make("Main Camera", 0, 0, -10).AddComponent<Camera>();
		var switcher = Make("SceneSwitcher").AddComponent<SceneSwitcher>();
		Make("ButtonSoundObject").AddComponent<AudioSource>();
		var menu = switcher.MainMenuScene = Make("MainMenu");
		menu.AddComponent<MainMenuScript>();
		Button("PlayButton", menu, 0, 0);
		Button("more", menu, -60, -40);
		Button("FeedbackButton", menu, 60, -40);

		var modes = switcher.ModeSelectionScene = Make("ModeSelection");
		var mode = modes.AddComponent<ModeSelection>();
		mode.CareerModeButton = Button("Career", modes, -60, -40);
		mode.FreeModeButton = Button("Free", modes, 60, -40);
		mode.BackButton = Button("Back", modes, 0, -80);

		// The strip's box lies in front of the levels, so a touch on a level starts a drag of the strip.
		var panel = switcher.LevelSelectionScene = Make("LevelSelection");
		// An 800-wide box spans world x -500 to 300, so it covers all twelve levels, which lie
		// between world x -100 and 230.
		var strip = Box(Make("Levels", -100, 0, 0, panel), 800);
		var levels = strip.AddComponent<LevelSelection>();
		levels.cam = camera;
		for (int i = 1; i <= 12; i++) Box(Make("Level" + i, (i - 1) * 30, 0, 1, strip, "Level"));
		Make("Hover", 0, 40, 0, panel);
		// The drag test shows the strip held between this -300 and its start of -100.
		Make("LevelLength", -300, 0, 0, Make("LevelLimits", 0, 0, 0, panel));
		levels.BackButton = Button("Back", panel, -60, -40);
		levels.FlyButton = Button("Fly", panel, 60, -40);
		levels.unlockLevelsButton = Button("UnlockLevels", panel, 0, -40);
		var dialog = Make("LockedDialog", 0, 80, -2, panel);
		Button("LockedDialogOkButton", dialog, -30, 0);
		levels.unlockNowButton = Button("UnlockNow", dialog, 30, 0);
		var lockSprite = Make("Prefab_LockedBg", tag: "LockSprite");
		lockSprite.AddComponent<SpriteRenderer>();
		// Prefab takes the sprite out of the scene list, so only its clones, named
		// Prefab_LockedBg(Clone), are found and updated.
		levels.Prefab_LockedBg = Engine.Prefab(lockSprite);
		// No script wakes while a scene is built, and LoadScene enables only active roots. These
		// two panels' scripts therefore get Awake and OnEnable on their first SetActive(true).
		modes.SetActive(false);
		panel.SetActive(false);
	}

	static void Game()
	{
		Console.WriteLine("== scene Game");
		var hud = Make("Hud Camera", 0, 0, -10);
		hud.AddComponent<Camera>();
		var plane = Make("Plane", tag: "Player");
		plane.AddComponent<Rigidbody>();
		var aircraft = plane.AddComponent<AirCraftHandler>();
		// Three mission hurdles for each of the twelve levels, so passing Hurdle3 in order
		// completes any level.
		aircraft.missionLevels = new MissionLevels { levelValues = Enumerable.Repeat(3, 12).ToArray() };
		aircraft.hudText = Make("HudText", 0, 40, 0, hud).AddComponent<TextMesh>();
		Box(Make("Body", 0, 0, 0, plane)).AddComponent<PlaneCollisionDetection>().prefab_detonator = Engine.Prefab(Make("Detonator"));
		Box(Make("Wing", 0, 0, 0, plane)).AddComponent<MultiSensor>();
		Make("Sensor").AddComponent<Sensor>();
		for (int i = 1; i <= 3; i++) Box(Make("Hurdle" + i, 0, 0, 100 * i, null, "Hurdle")).AddComponent<Hurdle>().tag = i;
		var free = Box(Make("FreeHurdle", 50, 0, 150, null, "Hurdle")).AddComponent<Hurdle>();
		// Hurdle's own int field tag hides Component.tag. The radar test reads this one back as
		// -4, and CheckMissionStat counts any tag of zero or less as a coin.
		free.tag = 4;
		free.isFreeValue = true;
		Box(Make("Ground", 0, -50, 0), 1000, 1);
		var radar = Make("Radar", 0, 500, 0);
		radar.AddComponent<RadarController>().AircraftModel = plane;
		Make("planeId", 0, 0, 0, radar);
		var brake = Make("BrakeButton", 80, -40, 0, hud);
		brake.AddComponent<SpriteRenderer>();
		hud.AddComponent<HudCameraScript>().breakButton = brake;
		var path = Make("PathWay");
		path.AddComponent<PathWay>();
		for (int i = 1; i <= 3; i++) Make("Node" + i, 0, 0, 100 * i, path);
		Make("Windmill", 100, 0, 300).AddComponent<RotationScript>();
	}

	// One command a line; a wrong one prints a line and the session goes on.
	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		var rest = string.Join(" ", words.Skip(1));
		try
		{
			switch (words[0])
			{
				case "tap": Touch(Named(rest), 0); break;
				// The last word is the pixel offset and the words before it are the name: "drag
				// Levels -50" drags the Levels object 50 pixels left.
				case "drag": Touch(Named(string.Join(" ", words.Skip(1).SkipLast(1))), Number(words[^1])); break;
				case "key":
					// The key counts as up for exactly one frame, because Frame clears it after
					// every Update.
					Engine.KeyUp(Enum.Parse<KeyCode>(rest));
					Engine.Frame();
					break;
				case "fly":
					var plane = GameObject.FindGameObjectWithTag("Player").transform;
					// The words are x, y and z, then the yaw in degrees.
					plane.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
					plane.localEulerAngles = new Vector3(0, Number(words[4]), 0);
					Engine.Frame();
					break;
				case "hit":
					var target = Named(rest).GetComponent<Collider>() ?? throw new ArgumentException(rest + " has no collider");
					// Each active collider object under the Player, here Body and Wing, gets
					// OnTriggerEnter with the target's collider, as if it had flown into the
					// target.
					foreach (var c in GameObject.FindGameObjectWithTag("Player").transform.GetComponentsInChildren<Collider>())
						c.gameObject.SendMessage("OnTriggerEnter", target);
					Engine.Frame();
					break;
				case "frames": for (int i = int.Parse(rest); i > 0; i--) Engine.Frame(); break;
				case "look": Look(rest); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) { Console.WriteLine($"{line}: {e.Message}"); }
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	// Active objects first, so a name shared by panels finds the one on the screen.
	public static GameObject Named(string name) =>
		Engine.Objects.OrderBy(o => !o.activeInHierarchy).FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

	// Down, a frame, a move of dx pixels over five frames, up, a frame.
	static void Touch(GameObject o, float dx)
	{
		// With the camera at z -10, PlayButton at (0, 0, -1) maps to screen (0, 0, 9). With dx -50
		// the moves go to x -10, -20 and on to -50; with dx 0 a tap is just press, frame, release,
		// frame.
		var screen = Engine.Camera.WorldToScreenPoint(o.transform.position);
		Engine.Press(screen);
		Engine.Frame();
		for (int i = 1; dx != 0 && i <= 5; i++)
		{
			Engine.Move(screen + new Vector3(dx * i / 5, 0, 0));
			Engine.Frame();
		}
		Engine.Release();
		Engine.Frame();
	}

	// This host's screen: an object and its components' public fields, or GameConstants' fields.
	static void Look(string name)
	{
		if (name == "")
		{
			Console.WriteLine("GameConstants: " + Fields(typeof(GameConstants), null));
			return;
		}
		var o = Named(name);
		var t = o.transform;
		Console.WriteLine($"{name}: {(o.activeInHierarchy ? "active" : "inactive")}, position {t.position}, localScale {t.localScale}, localEulerAngles {t.localEulerAngles}");
		foreach (var c in o.GetComponents<Component>()) Console.WriteLine($"  {c.GetType().Name}: {Fields(c.GetType(), c)}");
	}

	static string Fields(Type type, object target) =>
		string.Join(", ", type.GetFields(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance)).Select(f => f.Name + "=" + Show(f.GetValue(target))));

	/// <summary>
	/// Unity objects show by name, and lists other than strings as bracketed items shown the same
	/// way. MissionLevels shows as its values, and anything else in invariant culture.
	/// </summary>
	static string Show(object value) =>
		value == null ? "null" : value is UnityEngine.Object o ? o.name : value is IEnumerable list && !(value is string) ? "[" + string.Join(" ", list.Cast<object>().Select(Show)) + "]"
		: value is MissionLevels m ? Show(m.levelValues) : Convert.ToString(value, CultureInfo.InvariantCulture);
}
