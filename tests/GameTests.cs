/*
 * Drives the game components without a player: each test builds GameObjects by hand, advances
 * Host.step frames and asserts on positions, sprites, text, sound, progress and the active scene.
 * Host and PrefManager keep their state in static fields, so tests run one at a time and the
 * constructor empties Host before each one. Screen settings are static too and Host.clear leaves
 * them alone, so tests that depend on them set them first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its objects on a cleared engine and drives them through frames, as a scene would.
public class GameTests
{
	/// <summary>
	/// Ten keys, fed one per step by the unlock tests.
	/// </summary>
	static readonly KeyCode[] unlockCode = { UpArrow, UpArrow, DownArrow, DownArrow, LeftArrow, RightArrow, LeftArrow, RightArrow, B, A };

	/// <summary>
	/// xUnit makes a new instance per test, so this runs before each; Host.clear leaves the scene
	/// builders in place, hence the second call.
	/// </summary>
	public GameTests()
	{
		Host.clear();
		Host.scenes.Clear();
	}

	/// <summary>
	/// The parent is set before the component is added, so an Awake, which runs inside
	/// AddComponent, already sees it.
	/// </summary>
	static T add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		return g.AddComponent<T>();
	}

	static void steps(int count, float deltaTime = .1f)
	{
		for (int i = 0; i < count; i++) Host.step(deltaTime);
	}

	static PrefManager prefs()
	{
		// AudioSource is added first, since PrefManager wakes inside AddComponent.
		var g = new GameObject("PrefManager");
		g.AddComponent<AudioSource>();
		return g.AddComponent<PrefManager>();
	}

	static TypingText typing(string name, GameObject parent, string words)
	{
		var text = add<Text>(name, parent);
		text.text = words;
		var typing = text.gameObject.AddComponent<TypingText>();
		// typeTextRevealsALetterAStepThenSpins steps in 0.1 s too and expects one letter per step
		// at this delay.
		typing.delay = .1f;
		return typing;
	}

	static MindDoor door()
	{
		var door = add<SpriteRenderer>("Door").gameObject;
		door.AddComponent<BoxCollider2D>();
		door.AddComponent<AudioSource>();
		var mind = door.AddComponent<MindDoor>();
		// Distinct sprite and clip objects let Assert.Same tell which one the door applied.
		mind.openSprite = new Sprite();
		mind.closeSprite = new Sprite();
		mind.openSound = new AudioClip();
		mind.closeSound = new AudioClip();
		return mind;
	}

	[Fact]
	public void bobPulsesByItsGrowthThenTurns()
	{
		var bob = add<Bob>("Light");
		bob.bobAmmount = 2;
		bob.bobGrowth = .5f;
		Host.step(.02f);
		float last = bob.transform.localScale.x;
		// With growth 0.5 the first step leaves the scale at 1.5 or 1/1.5, depending on which way
		// the pulse starts.
		Assert.Contains(last, new[] { 1.5f, 1 / 1.5f });
		bool grew = last > 1, shrank = last < 1;
		for (int i = 0; i < 8; i++) {
			Host.step(.02f);
			float scale = bob.transform.localScale.x;
			grew |= scale > last;
			shrank |= scale < last;
			last = scale;
		}
		// Within eight more steps the scale must have moved both up and down.
		Assert.True(grew && shrank);
	}

	// A screen not at 16:9 is asked for 1920x1080 and needs no bars; a camera already at 16:9
	// through its rect keeps the screen and gets bars.
	[Theory]
	[InlineData(1024, 768, 1, 1, 0, 0, 1, 1)]
	[InlineData(1024, 768, 1, .75f, 0, .125f, 1, .75f)]
	[InlineData(2560, 1080, .75f, 1, .125f, 0, .75f, 1)]
	public void cameraKeepsSixteenByNine(int width, int height, float w0, float h0, float x, float y, float w, float h)
	{
		Screen.width = width;
		Screen.height = height;
		var cam = add<Camera>("Camera");
		cam.rect = new Rect(0, 0, w0, h0);
		cam.gameObject.AddComponent<CameraAspectRatio>();
		Host.step(.1f);
		Assert.Equal(new[] { x, y, w, h }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height });
		// aspect reads the current Screen size, so this also checks that the screen was resized
		// where expected.
		Assert.Equal(16f / 9f, cam.aspect, .0001f);
	}

	[Fact]
	public void clickTakesControlOnlyThroughAConnectedLink()
	{
		// Control has to pass along Zero, then Near, then Far; the click box sits under a Screen
		// child of Far.
		var zero = add<MindLink>("Zero");
		zero.connectedToZero = true;
		var near = add<MindLink>("Near");
		near.links.Add(zero);
		var far = add<MindLink>("Far");
		far.links.Add(near);
		var mindDoor = door();
		far.doors.Add(mindDoor);
		var box = add<ClickBox>("ClickBox", add<Transform>("Screen", far.gameObject).gameObject);
		// The first step runs Start on everything before any click.
		Host.step(.1f);

		box.OnPointerDown(new PointerEventData());
		Host.step(.1f);
		// Far's only link is Near, which is not yet connected, so attemptControl changes nothing
		// and the door stays closed with its collider on.
		Assert.False(far.connectedToZero);
		Assert.True(mindDoor.GetComponent<BoxCollider2D>().enabled);

		// Near's link Zero is connected, so this succeeds and makes the second click on Far's box
		// succeed too.
		near.attemptControl();
		box.OnPointerDown(new PointerEventData());
		Host.step(.1f);
		Assert.True(far.connectedToZero);
		// A disabled collider is how an open door shows, as doorSoundsOnlyOnAChange also asserts.
		Assert.False(mindDoor.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void terminalShowsWhetherItsLinkIsConnected()
	{
		var spr = add<SpriteRenderer>("Terminal");
		var link = spr.gameObject.AddComponent<MindLink>();
		var terminal = spr.gameObject.AddComponent<MindTerminal>();
		terminal.engaged = new Sprite();
		terminal.disengaged = new Sprite();
		Host.step(.1f);
		Assert.Same(terminal.disengaged, spr.sprite);
		link.connectedToZero = true;
		Host.step(.1f);
		// The sprite follows connectedToZero on the next step without any other call.
		Assert.Same(terminal.engaged, spr.sprite);
	}

	[Fact]
	public void doorSoundsOnlyOnAChange()
	{
		var mindDoor = door();
		var aud = mindDoor.GetComponent<AudioSource>();
		Host.step(.1f);
		mindDoor.open();
		Host.step(.1f);
		Assert.Same(mindDoor.openSound, aud.clip);
		Assert.Same(mindDoor.openSprite, mindDoor.GetComponent<SpriteRenderer>().sprite);
		Assert.False(mindDoor.GetComponent<BoxCollider2D>().enabled);

		aud.clip = null;
		// Opening an already open door, with no step between, must leave the cleared clip
		// untouched, so no sound is set.
		mindDoor.open();
		Assert.Null(aud.clip);
		mindDoor.close();
		Host.step(.1f);
		Assert.Same(mindDoor.closeSound, aud.clip);
		Assert.Same(mindDoor.closeSprite, mindDoor.GetComponent<SpriteRenderer>().sprite);
		Assert.True(mindDoor.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void noiseMovesAlongItsPosesThenHidesAndLeaves()
	{
		var noise = add<MindTransfer>("Noise");
		var child = add<SpriteRenderer>("Sound", noise.gameObject);
		var aud = child.gameObject.AddComponent<AudioSource>();
		// Two legs, along x then along y, in a transfer time of 2.
		noise.poses = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2) };
		noise.transferTime = 2;
		Host.step(.5f);
		Assert.Equal(1, aud.volume);
		Host.step(.5f);
		Assert.Equal(0, aud.volume);
		// After two half-second steps the noise is half way along the first leg; two steps later
		// it is half way along the second, at (2, 1).
		Assert.Equal((1f, 0f), (noise.transform.position.x, noise.transform.position.y));
		steps(2, .5f);
		Assert.Equal((2f, 1f), (noise.transform.position.x, noise.transform.position.y));
		steps(6, .5f);
		// After six more steps the sound's renderer is hidden but the object still exists; one
		// step later it is gone.
		Assert.False(child.enabled);
		Assert.NotNull(GameObject.Find("Noise"));
		Host.step(.5f);
		Assert.Null(GameObject.Find("Noise"));
	}

	[Fact]
	public void onlyTheFirstCoffeeMachineStays()
	{
		add<CoffeeMachine>("Coffee1");
		add<CoffeeMachine>("Coffee2");
		Host.step(.1f);
		Assert.NotNull(GameObject.Find("Coffee1"));
		// Both machines exist until the first step, after which only Coffee1 remains.
		Assert.Null(GameObject.Find("Coffee2"));
	}

	[Fact]
	public void sparkLeavesAfterItsSeconds()
	{
		add<DestroyAfterSecs>("Spark").secs = 1;
		steps(2, .5f);
		Assert.NotNull(GameObject.Find("Spark"));
		Host.step(.5f);
		// With secs = 1 the spark is still there after 1.0 s of steps and gone after 1.5 s.
		Assert.Null(GameObject.Find("Spark"));
	}

	[Fact]
	public void guardPatrolsPastItsLimits()
	{
		var guard = add<Moving>("Guard");
		guard.minX = -1;
		guard.maxX = 1;
		guard.moveSpeed = 2;
		var xs = new List<float>();
		for (int i = 0; i < 20; i++) {
			Host.step(.25f);
			xs.Add(guard.transform.position.x);
		}
		// The expected ±1.5 is each limit plus 0.5, which is one step's travel at speed 2 over
		// 0.25 s.
		Assert.Equal((-1.5f, 1.5f), (xs.Min(), xs.Max()));
	}

	[Fact]
	public void missionsShowUnlockedButtonsAndOneInfoAndLoadALevel()
	{
		// levelComplete(3) is expected to leave exactly three mission buttons active.
		prefs().levelComplete(3);
		add<LoadManager>("LoadManager");
		// Same order as the menu scene: inactive panel, component added, arrays filled, then
		// activated.
		var instructions = new GameObject("Instructions");
		instructions.SetActive(false);
		var missions = instructions.AddComponent<MissionsManager>();
		missions.buttons = Enumerable.Range(1, 12).Select(i => new GameObject("Mission" + i)).ToArray();
		missions.info = Enumerable.Range(1, 12).Select(i => new GameObject("Info" + i)).ToArray();
		instructions.SetActive(true);
		Assert.Equal(3, missions.buttons.Count(b => b.activeSelf));

		missions.activateInfo(0);
		missions.activateInfo(1);
		// Showing a second info hides the first, so only one is visible.
		Assert.False(missions.info[0].activeSelf);
		Assert.True(missions.info[1].activeSelf);

		// An empty builder lets the load finish without building anything.
		Host.scenes["Level2"] = () => { };
		missions.buttonCall(2);
		Host.step(.1f);
		Assert.Equal("Level2", Host.scene);
	}

	[Fact]
	public void progressOnlyRisesAndOnePrefManagerLivesAcrossLoads()
	{
		var first = prefs();
		Assert.Equal(1, PrefManager.progress);
		first.levelComplete(5);
		first.levelComplete(3);
		// levelComplete(3) after 5 keeps 5, since progress only rises.
		Assert.Equal(5, PrefManager.progress);

		// The Level1 builder makes a second PrefManager; after the load the first must still be
		// the instance and the only object of that name.
		Host.scenes["Level1"] = () => prefs();
		SceneManager.LoadScene("Level1");
		steps(2);
		Assert.Same(first, PrefManager.instance);
		Assert.Single(Host.objects, g => g.name == "PrefManager");
		Assert.Equal(5, PrefManager.progress);
		first.resetProgress();
		Assert.Equal(1, PrefManager.progress);
	}

	[Fact]
	public void unlockCodeTypesOnMainMenuAndAWrongKeyRestarts()
	{
		// Set directly, so GetActiveScene reports Menu without running a builder.
		Host.scene = "Menu";
		prefs();
		var text = typing("Title", new GameObject("MainMenu"), "PRESS START").GetComponent<Text>();
		new GameObject("Instructions").SetActive(false);
		// Four correct keys, a wrong B, then the whole code but its final A: progress must still
		// be 1.
		foreach (var key in unlockCode.Take(4).Append(B).Concat(unlockCode.SkipLast(1))) Host.step(.1f, key);
		Assert.Equal(1, PrefManager.progress);
		Host.step(.1f, A);
		// Thirty steps of 0.1 s give the title three seconds to finish typing.
		steps(30);
		Assert.Equal(12, PrefManager.progress);
		Assert.Equal("ALL LEVELS UNLOCKED", text.text);
	}

	// The engine finds only active objects by name, so a hidden panel is not found at all.
	[Theory]
	[InlineData(true, "ALL LEVELS UNLOCKED")]
	[InlineData(false, "MISSIONS")]
	public void unlockCodeTypesOnLevelPanelWhenMainMenuIsHidden(bool instructionsShown, string shownText)
	{
		Host.scene = "Menu";
		prefs();
		new GameObject("MainMenu").SetActive(false);
		var instructions = new GameObject("Instructions");
		var text = typing("LevelPanel", instructions, "MISSIONS").GetComponent<Text>();
		instructions.SetActive(instructionsShown);
		foreach (var key in unlockCode) Host.step(.1f, key);
		steps(30);
		// Progress reaches 12 either way; only whether the panel's text changes depends on
		// Instructions being active.
		Assert.Equal(12, PrefManager.progress);
		Assert.Equal(shownText, text.text);
	}

	[Fact]
	public void resolutionOptionsListChooseApplyAndMoveTheDuck()
	{
		Screen.resolutions = new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 } };
		Screen.width = 1024;
		Screen.height = 768;
		var dropdown = add<Dropdown>("Resolution");
		var title = add<Text>("Title", dropdown.gameObject);
		var options = dropdown.gameObject.AddComponent<ResolutionOptions>();
		options.transform.position = new Vector3(5, 1);
		add<Toggle>("Fullscreen").isOn = true;
		var duck = add<Image>("Duck");
		Host.step(.1f);
		Assert.Equal(new[] { "800x600", "1024x768" }, dropdown.options);
		// The dropdown lists each resolution as WIDTHxHEIGHT and starts on the current screen,
		// index 1 for 1024x768.
		Assert.Equal(1, dropdown.value);

		dropdown.value = 0;
		options.changeResolution();
		Host.step(.1f);
		// Choosing index 0 with the Fullscreen toggle on gives 800x600 fullscreen once the step
		// applies the resize.
		Assert.Equal((800, 600, true), (Screen.width, Screen.height, Screen.fullScreen));

		options.OnSelect(new BaseEventData());
		// The options object sits at (5, 1), so the duck is expected 2.7 to its left and 0.3 above
		// it.
		Assert.Equal(2.3f, duck.transform.position.x, .001f);
		Assert.Equal(1.3f, duck.transform.position.y, .001f);
		options.OnDeselect(new BaseEventData());
		Assert.Equal(new Color(1, 1, 1), title.canvasRenderer.color);
	}

	[Fact]
	public void typeTextRevealsALetterAStepThenSpins()
	{
		prefs();
		var typed = typing("Title", null, "ABC");
		var text = typed.GetComponent<Text>();
		var aud = PrefManager.instance.GetComponent<AudioSource>();
		typed.loop = true;
		typed.StartCoroutine(typed.typeText());
		// StartCoroutine runs to the first yield at once, so the cursor shows before any step.
		Assert.Equal("_", text.text);
		var seen = new List<string>();
		for (int i = 0; i < 4; i++) {
			Host.step(.1f);
			seen.Add(text.text);
		}
		// One letter per step, then the spinner character takes the cursor's place once the text
		// is complete.
		Assert.Equal(new[] { "A_", "AB_", "ABC/", "ABC/" }, seen);
		Assert.True(aud.isPlaying);
		steps(5);
		Assert.Equal("ABC-", text.text);
	}

	[Fact]
	public void startupBlinksThreeTimes()
	{
		prefs();
		var typed = typing("Logo", null, "");
		var text = typed.GetComponent<Text>();
		typed.StartCoroutine(typed.startup());
		var seen = new List<string>();
		for (int i = 0; i < 12; i++) {
			Host.step(.1f);
			seen.Add(text.text);
		}
		// Counts the frames where "_" appears after a blank frame or first, so "_", "", "_", "",
		// "_", "" gives 3 blinks.
		Assert.Equal(3, seen.Where((t, i) => t == "_" && (i == 0 || seen[i - 1] == "")).Count());
		Assert.Equal("", seen.Last());
	}

	[Fact]
	public void blankTextDisablesButtonsAndSkipAnimRestoresThem()
	{
		prefs();
		var text = add<Text>("Start");
		// The text is set before TypingText is added, and skipAnim is expected to bring that same
		// text back.
		text.text = "START";
		var button = text.gameObject.AddComponent<Button>();
		var pointer = text.gameObject.AddComponent<SelectionPointer>();
		var typing = text.gameObject.AddComponent<TypingText>();
		typing.blankText();
		Assert.Equal(("", false, false), (text.text, button.enabled, pointer.enabled));
		typing.skipAnim();
		Assert.Equal(("START", true, true), (text.text, button.enabled, pointer.enabled));
	}

	[Fact]
	public void victoryKeyResetsProgressAndLoadsMenu()
	{
		prefs().levelComplete(12);
		add<LoadManager>("LoadManager");
		add<Victory>("Victory");
		Host.scenes["Menu"] = () => { };
		Host.step(.1f);
		// A step with no key leaves progress at 12.
		Assert.Equal(12, PrefManager.progress);
		Host.step(.1f, B);
		// One keyed step both resets progress to 1 and completes the load of Menu.
		Assert.Equal((1, "Menu"), (PrefManager.progress, Host.scene));
	}
}
