// The start: a console host that does the engine's part for the game's scripts. It builds a scene's objects as
// its scene file would, runs frames of 0.02 s and feeds the user's input, one command a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns each text command into engine calls. After every command and every frame it loads any
/// scene a script asked for, so scene changes happen between frames, not in the middle of one.
/// </summary>
public static class Program
{
	/// <summary>
	/// Seconds per simulated frame. wait divides by it, so wait 1 runs 50 frames and wait 4.9 runs
	/// 245.
	/// </summary>
	const float Frame = 0.02f;

	public static void Main(string[] args)
	{
		// With no arguments the scene named load is built first. Arguments are joined with spaces,
		// so a two-word name such as main menu works.
		Run("scene " + (args.Length > 0 ? string.Join(" ", args) : "load"));
		// No frames run between commands, so game time only moves on wait and key.
		for (string line; (line = Console.ReadLine()) != null;) Run(line);
	}

	/// <summary>Carries out one command; a wrong command, name or value prints one line and changes nothing more.</summary>
	public static void Run(string line)
	{
		// Removing empty entries lets runs of spaces pass. A blank line gives no words and is
		// ignored.
		var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return;
		// A missing word, a bad number or an unknown name throws out of the switch. It prints as
		// the command word and the message, and the loop goes on.
		try
		{
			switch (word[0])
			{
				case "scene": Load(string.Join(" ", word.Skip(1))); break;
				case "wait":
					// The seconds become a whole number of frames: wait 0.2 is 10. Less than half
					// a frame runs none.
					for (int frames = (int)Math.Round(Number(word[1]) / Frame); frames > 0; frames--) Step();
					break;
				case "click":
					// A click on a button that is not interactable is accepted but calls no
					// listener.
					var button = Named(word[1]).GetComponent<Button>() ?? throw new ArgumentException(word[1] + " is no button");
					if (button.interactable) button.onClick.Invoke();
					break;
				case "key":
					// The key is held for exactly one frame, during which GetKey and GetKeyDown
					// both report it. Clearing it afterwards releases it.
					Engine.held.Add(Enum.Parse<KeyCode>(word[1]));
					Step();
					Engine.held.Clear();
					break;
				// Sends OnTriggerEnter to every script on the first object. It passes the second
				// object's Collider, or null if it has none. Both objects must be active.
				case "enter": Named(word[1]).SendMessage("OnTriggerEnter", Named(word[2]).GetComponent<Collider>()); break;
				case "move":
					var moved = Named(word[1]).transform;
					moved.position = new Vector3(Number(word[2]), Number(word[3]), Number(word[4]));
					// A sixth word sets a pure yaw in degrees and drops any pitch or roll.
					if (word.Length > 5) moved.eulerAngles = new Vector3(0, Number(word[5]), 0);
					break;
				case "pref": PlayerPrefs.SetInt(word[1], int.Parse(word[2])); break;
				// Only the LevelSelection scene builds an active Canvas with VehicalSelection, so
				// elsewhere this fails with a message.
				case "car": Named("Canvas").GetComponent<VehicalSelection>().selectedCar = int.Parse(word[1]); break;
				case "show": Show(); break;
				default: Console.WriteLine("unknown command: " + word[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine(word[0] + ": " + e.Message);
		}
		// Also runs after an error, so a load asked for by a click or message is carried out
		// before the next command.
		LoadAsked();
	}

	/// <summary>
	/// Invariant culture reads 4.9 the same way on any machine's locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// Only active objects count. With duplicate names, the first one created wins.
	/// </summary>
	static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

	/// <summary>
	/// Checking after each frame means a LoadLevel from Update or a coroutine swaps the scene. The
	/// rest of a long wait then steps the new scene.
	/// </summary>
	static void Step()
	{
		Engine.Step(Frame);
		LoadAsked();
	}

	/// <summary>Loads the scene that a script asked for with Application.LoadLevel, once the frame has ended.</summary>
	static void LoadAsked()
	{
		string name = Application.levelToLoad;
		if (name == null) return;
		// Cleared before building, so a request made during the new scene's Awake is left for the
		// next check and does not recurse here.
		Application.levelToLoad = null;
		Console.WriteLine("scene " + name);
		Load(name);
	}

	static void Load(string name)
	{
		// Any name of digits, Level, digits, such as 0Level1 or 12Level3, builds the same level
		// scene. An unknown name leaves the current scene in place.
		Action build = name switch
		{
			"load" => () => Make("load").AddComponent<load>(),
			"main menu" => () => Console.WriteLine("main menu: its script is not among these files, so the scene is empty"),
			"LevelSelection" => LevelSelection,
			_ when Regex.IsMatch(name, @"^\d+Level\d+$") => Level,
			_ => null,
		};
		if (build == null)
		{
			Console.WriteLine("unknown scene: " + name);
			return;
		}
		// Only objects and coroutines are dropped. Prefs, time and time scale carry over into the
		// new scene.
		Engine.Clear();
		Application.loadedLevelName = name;
		build();
	}

	/// <summary>
	/// An inactive object gets Awake but not OnEnable from later AddComponent calls, and none of
	/// its scripts get Start or Update.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent?.transform;
		made.SetActive(active);
		return made;
	}

	/// <summary>A button that calls the method of its own name on target's scripts, as a scene's button does.</summary>
	static void MakeButton(string method, GameObject target, GameObject parent) =>
		Make(method, parent).AddComponent<Button>().onClick.AddListener(() => target.SendMessage(method));

	static void LevelSelection()
	{
		var canvas = Make("Canvas");
		var picker = canvas.AddComponent<CanvasLS>();
		canvas.AddComponent<VehicalSelection>();
		picker.LevelsParent = Make("LevelsParent", canvas).transform;
		// All fifteen level buttons start not interactable.
		for (int i = 1; i <= 15; i++) Make("Level" + i, picker.LevelsParent.gameObject).AddComponent<Button>().interactable = false;
		picker.loading = Make("loading", canvas, active: false).transform;
		picker.lockDialog = Make("lockDialog", canvas, active: false).transform;
		picker.vehicalLock = Make("vehicalLock", canvas, active: false).transform;
		picker.levels = Make("levels", canvas, active: false);
		picker.cashdialog = Make("cashdialog", canvas, active: false);
		picker.vehiclespecs = Enumerable.Range(1, 3).Select(i => Make("vehiclespec" + i, canvas)).ToArray();
		picker.vehicles = Enumerable.Range(1, 3).Select(i => Make("vehicle" + i, canvas)).ToArray();
		// Every public method CanvasLS declares itself gets a button of the same name, such as GO
		// or GOBack. Methods starting with Level get none.
		var methods = typeof(CanvasLS).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		foreach (var method in methods.Where(m => !m.Name.StartsWith("Level"))) MakeButton(method.Name, canvas, canvas);
	}

	static void Level()
	{
		Make("GameController").AddComponent<UITriger>();
		var trucks = Make("Truck", tag: "Truck");
		for (int i = 0; i < 4; i++)
		{
			// Four inactive trucks tagged truck1 sit under a parent tagged Truck. Each has a
			// CameraTarget as its first child.
			var truck = Make("truck" + i, trucks, "truck1", false);
			truck.AddComponent<Collider>();
			truck.AddComponent<stickwith>();
			Make("CameraTarget", truck, "CameraTarget");
		}
		Make("playerDot");
		Make("Camera").AddComponent<smoothfollow>();
		Make("SetPosX").AddComponent<SetPosX>();

		var door = Make("doorstart");
		door.AddComponent<Animation>();
		Make("doorLeft", door).AddComponent<Collider>();
		Make("doorRight", door).AddComponent<Collider>();
		Make("doorstartTrigger").AddComponent<colliderdooropen>();
		Make("doorend").AddComponent<Animation>();
		Make("doorendTrigger").AddComponent<colliderdooropenGameEnd>();

		var clock = Make("timer");
		var countdown = clock.AddComponent<timer>();
		countdown.totalTime = 90;
		countdown.timetext = Make("timetext", clock).AddComponent<Text>();
		MakeButton("IncreaseTime", clock, clock);

		var skip = Make("SkipLevelController");
		var dialog = Make("SkipLevelDialog", skip, active: false);
		skip.AddComponent<SkipLevelController>().SkipLevelDialog = dialog;
		MakeButton("SkipLevel", skip, skip);
		MakeButton("skipLevelYesButton", skip, dialog);
		MakeButton("skipLevelNoButton", skip, dialog);

		var car = Make("TrafficCar");
		car.AddComponent<Collider>();
		var traffic = car.AddComponent<Traffic>();
		traffic.speed = 10;
		traffic.wheel_rotation_speed = 36;
		traffic.wheels = Enumerable.Range(1, 4).Select(i => Make("wheel" + i, car).transform).ToArray();
		traffic.waypoints = Make("waypoints").transform;
		// way1 to way3, tagged way, each with a Collider.
		Vector3[] route = { new Vector3(50, 0, 50), new Vector3(100, 0, 0), new Vector3(50, 0, -50) };
		for (int i = 0; i < route.Length; i++)
		{
			var way = Make("way" + (i + 1), traffic.waypoints.gameObject, "way");
			way.AddComponent<Collider>();
			way.transform.position = route[i];
		}

		// Made inactive, filled in, then shown, so OnEnable runs once circularSilder and time are
		// set.
		var progress = Make("CircularProgressBar", active: false);
		var bar = progress.AddComponent<CircularProgressBar>();
		bar.circularSilder = progress.AddComponent<Image>();
		bar.time = 2;
		progress.SetActive(true);
	}

	/// <summary>Each object, indented under its parent, with its components' values; then the prefs and time scale.</summary>
	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		// Only roots here; the other overload prints the children indented under them.
		foreach (var root in Engine.objects.Where(o => o.transform.parent == null)) Show(root.transform, "");
		Console.WriteLine("prefs: " + string.Join(", ", Engine.prefs.Select(p => p.Key + "=" + p.Value)));
		Console.WriteLine("timeScale " + Time.timeScale);
	}

	static void Show(Transform shown, string indent)
	{
		// Skip(1) leaves out the Transform, which the GameObject constructor always adds first.
		var parts = shown.gameObject.GetComponents<Component>().Skip(1).Select(Describe);
		Console.WriteLine($"{indent}{shown.name} {(shown.gameObject.activeSelf ? "active" : "inactive")} position {shown.position}"
			+ $" euler {shown.eulerAngles} scale {shown.localScale} {string.Join("; ", parts)}");
		foreach (Transform child in shown) Show(child, indent + "  ");
	}

	/// <summary>
	/// Engine components show their one key value. A script shows each public field it declares
	/// itself.
	/// </summary>
	static string Describe(Component part) => part switch
	{
		Text text => "Text \"" + text.text + "\"",
		Image image => "fillAmount " + Value(image.fillAmount),
		Button button => "Button interactable " + button.interactable,
		Animation animation => "Animation playing " + animation.isPlaying,
		Collider collider => "Collider enabled " + collider.enabled,
		_ => part.GetType().Name + " " + string.Join(" ", part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance
			| BindingFlags.DeclaredOnly).Select(f => f.Name + "=" + Value(f.GetValue(part)))),
	};

	/// <summary>
	/// Engine objects print by name, arrays item by item, and floats with at most two decimals,
	/// such as 1.2.
	/// </summary>
	static string Value(object value) => value switch
	{
		null => "null",
		UnityEngine.Object named => named.name,
		Array list => "[" + string.Join(" ", list.Cast<object>().Select(Value)) + "]",
		float number => number.ToString("0.##", CultureInfo.InvariantCulture),
		_ => value.ToString(),
	};
}
