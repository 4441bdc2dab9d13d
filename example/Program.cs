// The start: plays the engine's part and no more. It builds the scenes from the game's own classes,
// loads Menu, then reads a command a line, runs one second of frames after each and prints what changed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each scene is a builder delegate stored in Host.scenes; SceneManager.LoadScene only marks one
/// pending, and Host.step removes the old objects and runs the builder at the end of that frame.
/// </summary>
static class Program
{
	/// <summary>
	/// Creates a root object unless a parent is given, and adds a Text only when words are passed,
	/// so look prints a quoted line just for objects made with words.
	/// </summary>
	static GameObject make(string name, GameObject parent = null, string words = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		if (words != null) g.AddComponent<Text>().text = words;
		return g;
	}

	/// <summary>
	/// The click command reaches these listeners through onClick.Invoke, and only while the button
	/// is enabled and its object shown.
	/// </summary>
	static void button(GameObject g, UnityEngine.Events.UnityAction call) => g.AddComponent<Button>().onClick.AddListener(call);

	static Sprite sprite(string name) => new Sprite { name = name };

	static void menu()
	{
		// AudioSource goes on before PrefManager because AddComponent on an active object runs
		// Awake at once, so whatever Awake looks up has to exist already.
		make("PrefManager").AddComponent<AudioSource>().gameObject.AddComponent<PrefManager>();
		make("LoadManager").AddComponent<LoadManager>();
		make("Camera").AddComponent<Camera>().gameObject.AddComponent<CameraAspectRatio>();
		var main = make("MainMenu");
		make("Title", main, "MIND LINK").AddComponent<TypingText>().delay = .04f;
		// Instructions is switched off before MissionsManager is added, so its Awake and OnEnable
		// wait until the Start button activates the panel; by then the buttons and info arrays
		// below are filled, the same order the missions test uses.
		var instructions = make("Instructions");
		instructions.SetActive(false);
		var missions = instructions.AddComponent<MissionsManager>();
		button(make("Start", main, "START"), () => { main.SetActive(false); instructions.SetActive(true); });
		button(make("Reset", main, "RESET"), () => PrefManager.instance.resetProgress());
		make("LevelPanel", instructions, "PICK A MISSION").AddComponent<TypingText>().delay = .04f;
		missions.buttons = new GameObject[12];
		missions.info = new GameObject[12];
		for (int i = 0; i < 12; i++) {
			// The copy is needed because every lambda would otherwise share the loop variable and
			// see 12 after the loop; Mission3 calls activateInfo(2), a zero-based index, while Go3
			// calls buttonCall(3), the level number.
			int n = i + 1;
			missions.buttons[i] = make("Mission" + n, instructions, "MISSION " + n);
			button(missions.buttons[i], () => missions.activateInfo(n - 1));
			missions.info[i] = make("Info" + n, instructions, "Open the door, reach the exit.");
			missions.info[i].SetActive(false);
			button(make("Go" + n, missions.info[i], "GO"), () => missions.buttonCall(n));
		}
		var resolution = make("Resolution");
		resolution.AddComponent<Dropdown>();
		make("ResolutionTitle", resolution, "RESOLUTION");
		var options = resolution.AddComponent<ResolutionOptions>();
		make("Fullscreen").AddComponent<Toggle>();
		make("Duck").AddComponent<Image>();
		button(make("Apply", null, "APPLY"), options.changeResolution);
	}

	static void level(int n)
	{
		// Zero starts connected, so it is the root every control attempt has to trace back to.
		var zero = make("Zero").AddComponent<MindLink>();
		zero.connectedToZero = true;
		var door = make("Door");
		door.AddComponent<SpriteRenderer>();
		door.AddComponent<BoxCollider2D>();
		door.AddComponent<AudioSource>();
		var mindDoor = door.AddComponent<MindDoor>();
		mindDoor.openSprite = sprite("door open");
		mindDoor.closeSprite = sprite("door closed");
		var terminal = make("Terminal");
		terminal.AddComponent<SpriteRenderer>();
		// The terminal's only link is Zero, so its attemptControl succeeds at once and opens the
		// door listed in doors.
		var link = terminal.AddComponent<MindLink>();
		link.links.Add(zero);
		link.doors.Add(mindDoor);
		var screen = terminal.AddComponent<MindTerminal>();
		screen.engaged = sprite("terminal engaged");
		screen.disengaged = sprite("terminal disengaged");
		// Same Screen/ClickBox nesting as clickTakesControlOnlyThroughAConnectedLink, where a
		// press on the box two levels down is expected to take control of the link.
		make("ClickBox", make("Screen", terminal)).AddComponent<ClickBox>();
		var guard = make("Guard").AddComponent<Moving>();
		guard.minX = -3;
		guard.maxX = 3;
		guard.moveSpeed = 2;
		var light = make("Light").AddComponent<Bob>();
		light.bobAmmount = 10;
		light.bobGrowth = .01f;
		var noise = make("Noise");
		noise.AddComponent<SpriteRenderer>().sprite = sprite("noise");
		noise.AddComponent<AudioSource>();
		var transfer = noise.AddComponent<MindTransfer>();
		transfer.poses = new List<Vector2> { new Vector2(-4, 0), new Vector2(0, 2), new Vector2(4, 0) };
		transfer.transferTime = 2;
		make("Coffee1").AddComponent<CoffeeMachine>();
		make("Coffee2").AddComponent<CoffeeMachine>();
		make("Spark").AddComponent<DestroyAfterSecs>().secs = 2;
		// LoadManager.instance is set in Awake and the object is not kept across loads, so each
		// scene builds its own to replace the one the load removed.
		make("LoadManager").AddComponent<LoadManager>();
		button(make("Exit", null, "EXIT"), () => {
			// Exiting level 4 records levelComplete(5) before returning to Menu; level 12 goes to
			// Victory instead.
			if (n == 12) {
				LoadManager.instance.changeScene("Victory");
			} else {
				PrefManager.instance.levelComplete(n + 1);
				LoadManager.instance.changeScene("Menu");
			}
		});
	}

	/// <summary>
	/// An object counts as shown only if it and every ancestor are active; Mission1 is active
	/// itself yet hidden while Instructions is off, which GameObject.Find alone would not catch.
	/// </summary>
	static bool shown(GameObject g) => g.activeSelf && (g.transform.parent == null || shown(g.transform.parent.gameObject));

	// What a player would see of each shown object, one line an object.
	static Dictionary<string, string> look()
	{
		// Keys are object names, so a later object with the same name overwrites an earlier one's
		// line.
		var seen = new Dictionary<string, string> {
			["scene"] = SceneManager.GetActiveScene().name,
			["screen"] = $"{Screen.width}x{Screen.height}" + (Screen.fullScreen ? " fullscreen" : " windowed"),
		};
		foreach (var g in Host.objects.Where(shown)) {
			var t = g.transform;
			var parts = new List<string> { $"at ({t.position.x:0.0}, {t.position.y:0.0}) scale {t.localScale.x:0.0}" };
			if (g.GetComponent<Text>() is Text text) parts.Add($"\"{text.text}\"");
			// A renderer with no sprite prints an empty name.
			if (g.GetComponent<SpriteRenderer>() is SpriteRenderer spr) parts.Add(spr.enabled ? spr.sprite?.name ?? "" : "sprite hidden");
			if (g.GetComponent<Camera>() is Camera cam) parts.Add($"rect ({cam.rect.x:0.00}, {cam.rect.y:0.00}, {cam.rect.width:0.00}, {cam.rect.height:0.00})");
			// The count check avoids indexing an empty options list before it is filled.
			if (g.GetComponent<Dropdown>() is Dropdown drop && drop.options.Count > 0) parts.Add("choice " + drop.options[drop.value]);
			if (g.GetComponent<Toggle>() is Toggle toggle) parts.Add(toggle.isOn ? "on" : "off");
			seen[g.name] = string.Join(", ", parts);
		}
		return seen;
	}

	static void Main()
	{
		// The screen starts at 4:3 with three offered resolutions, set before any scene is built
		// so components reading Screen see them.
		Screen.width = 1024;
		Screen.height = 768;
		Screen.resolutions = new[] { new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
		Host.scenes["Menu"] = menu;
		Host.scenes["Victory"] = () => {
			make("Victory", null, "VICTORY! PRESS ANY KEY").AddComponent<Victory>();
			make("LoadManager").AddComponent<LoadManager>();
		};
		for (int i = 1; i <= 12; i++) {
			int n = i;
			Host.scenes["Level" + n] = () => level(n);
		}
		// This only marks Menu pending; it is built during the first frames run below.
		SceneManager.LoadScene("Menu");
		var before = new Dictionary<string, string>();
		// The loop starts with an empty line, so the first pass just runs a second of frames,
		// which builds Menu and prints every line of it as new.
		for (string line = ""; line != null; line = Console.ReadLine()) {
			var keys = new KeyCode[0];
			// Split at the first space into at most two words, so "click Go3" names the object
			// Go3; Find matches only objects whose own activeSelf is set.
			var words = line.Trim().Split(' ', 2);
			var g = words.Length > 1 ? GameObject.Find(words[1]) : null;
			if (line.Trim() == "") {
			} else if (Enum.TryParse(words[0], out KeyCode key) && words.Length == 1) {
				// A bare key name such as UpArrow presses that key.
				keys = new[] { key };
			} else if (words[0] == "load" && Host.scenes.ContainsKey(words[1 % words.Length])) {
				// The check above uses words[1 % words.Length], so a bare load reads index 1 % 1 =
				// 0, finds no scene called load and falls through to unknown instead of indexing
				// past the array.
				SceneManager.LoadScene(words[1]);
			} else if (words[0] == "click" && g != null && shown(g)) {
				// click needs the object shown, not just found; a Button fires only while enabled,
				// and then any pointer-down handler, dropdown and toggle on the object react as
				// well.
				if (g.GetComponent<Button>() is Button b && b.enabled) b.onClick.Invoke();
				g.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
				// Steps to the next choice and wraps, so choice 2 of 3 goes to 0.
				if (g.GetComponent<Dropdown>() is Dropdown drop) drop.value = (drop.value + 1) % drop.options.Count;
				if (g.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
			} else if (words[0] == "select" && g != null) {
				// select and deselect need only a found object, not a shown one.
				g.GetComponent<ISelectHandler>()?.OnSelect(new BaseEventData());
			} else if (words[0] == "deselect" && g != null) {
				g.GetComponent<IDeselectHandler>()?.OnDeselect(new BaseEventData());
			} else {
				Console.WriteLine("unknown: " + line);
				// continue skips the frames and the printout, and the loop still reads the next
				// line.
				continue;
			}
			// Fifty frames of 0.02 s make one second; keys go only into the first frame, so
			// GetKeyDown sees each press once.
			for (int f = 0; f < 50; f++) Host.step(.02f, f == 0 ? keys : new KeyCode[0]);
			var now = look();
			// Only new or changed lines print, and names gone since the last command print as
			// left.
			foreach (var (name, state) in now) if (!before.TryGetValue(name, out var was) || was != state) Console.WriteLine($"{name}: {state}");
			foreach (var name in before.Keys.Except(now.Keys)) Console.WriteLine(name + ": left");
			before = now;
		}
	}
}
