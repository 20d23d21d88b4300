/*
 * Plays the game on the stub engine through the same action lines as the console host. Each test
 * starts from cleared preferences and captured standard output, loads a scene, steps frames or
 * runs actions, then checks object states, stored preferences and how often a line was printed. A
 * wait counts frames of 0.02 seconds, so "wait 0.9" is 45 frames. An object kept in a variable
 * outlives a scene change, while Get sees only the loaded scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one; DeleteAll also
	/// removes the file, so no unlock or setting from one test reaches the next.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		Console.SetOut(output);
	}

	static void Play (params string[] actions) { foreach (string a in actions) Actions.Run(a); }
	static GameObject Get (string name) { return Engine.objects.Find(o => o.name == name); }
	static T Get<T> (string name) { return Get(name).GetComponent<T>(); }
	static bool On (string name) { return Get(name).activeSelf; }
	static float Scale (string name) { return Get(name).transform.localScale.x; }
	/// <summary>
	/// Counts occurrences in all output so far: splitting "x a x" by "x" gives three pieces, so 2.
	/// </summary>
	int Count (string text) { return output.ToString().Split(text).Length - 1; }

	/// <summary>
	/// LoadLevel only sends Awake; the one step runs Start and the first Update.
	/// </summary>
	static void Load (int level) {
		Application.LoadLevel(level);
		Engine.Step(0.02f);
	}

	[Fact]
	public void MenuStartUnlocksTheStoredNumberOfLevels () {
		PlayerPrefs.SetInt("LevelsUnlocked", 3);
		Application.LoadLevel(0);
		Get<AudioListener>("Camera").enabled = false;
		Engine.Step(0.02f);
		Assert.Equal((true, false, true), (Get<Button>("Level3").interactable, Get<Button>("Level4").interactable, Get<AudioListener>("Camera").enabled));
	}

	[Fact]
	public void PlayAndBackSwitchPanels () {
		Load(0);
		Play("click MainMenu Play");
		Assert.Equal((1, false, true), (Count("MainMenu's sound played"), On("MainPanel"), On("LevelSelectionPanel")));
		Play("click MainMenu BackToMainPanel");
		Assert.Equal((true, false, 0.75f), (On("MainPanel"), On("LevelSelectionPanel"), Scale("LevelSelectionPanel")));
	}

	[Fact]
	public void LevelSelectLoadsTheLevelAfterASecond () {
		Load(0);
		// Held across the load, since once level 6 has replaced the object list, Get finds only
		// that scene's objects.
		GameObject splash = Get("LoadingSplash"), selection = Get("LevelSelectionPanel");
		selection.SetActive(true);
		Play("click MainMenu LoadParticularLevel 6");
		Assert.False(On("MainPanel"));
		// 45 frames after the click the level is still not loaded; the next 10 frames pass the
		// second.
		Play("wait 0.9");
		Assert.Equal((false, 0), (splash.activeSelf, Application.loadedLevel));
		Play("wait 0.2");
		Assert.Equal((true, false, 6), (splash.activeSelf, selection.activeSelf, Application.loadedLevel));
	}

	[Fact]
	public void LinksOpenTheirUrls () {
		Load(0);
		Play("click MainMenu More", "click MainMenu Rate", "click MainMenu PrivacyPolicy");
		// The stub's OpenURL prints "Opened " and the address, so three links give three such
		// lines, while only two of them play the menu's sound.
		Assert.Equal((3, 2), (Count("Opened http"), Count("MainMenu's sound played")));
	}

	[Fact]
	public void LanguageListShowsTheKnownLanguagesAndPicksOne () {
		PlayerPrefs.SetString("Language", "French");
		Application.LoadLevel(0);
		UIPopupList list = Get<UIPopupList>("Language");
		list.items.Add("Old");
		Engine.Step(0.02f);
		Assert.Equal(new[] { "English", "French" }, list.items);
		Assert.Equal("French", list.value);
		// set_value is the compiled setter of UIPopupList.value, so Click calls it by that name;
		// the test then expects the new value stored as the language.
		Play("click Language set_value English");
		Assert.Equal("English", Localization.language);
	}

	[Fact]
	public void WithNoKnownLanguagesTheListKeepsItsItems () {
		Application.LoadLevel(0);
		// Cleared after the load but before Play's first frame runs Start, so the list has no
		// languages to replace its items with.
		Localization.knownLanguages = null;
		Get<UIPopupList>("Language").items.Add("Old");
		Play("click Language set_value French");
		Assert.Equal(new[] { "Old" }, Get<UIPopupList>("Language").items);
		Assert.Equal("French", Localization.language);
	}

	[Fact]
	public void LevelStartShowsTheObjectiveThenStartsLevelSixsTimer () {
		Load(6);
		GameManager game = Get<GameManager>("GameManager");
		Assert.Equal(6, PlayerPrefs.GetInt("LevelsUnlocked"));
		Play("wait 2.9");
		Assert.Equal(1, Scale("LevelObjective"));
		Play("wait 0.6");
		Assert.InRange(Scale("LevelObjective"), 0.01f, 0.99f);
		Assert.False(game.allowTimer);
		Play("wait 0.6");
		Assert.Equal((false, 0f, true), (On("LevelObjective"), Scale("LevelObjective"), game.allowTimer));
	}

	[Fact]
	public void LevelStartBranchesByLevel () {
		PlayerPrefs.SetInt("LevelsUnlocked", 5);
		PlayerPrefs.SetFloat("TempTimer", 50);
		// Level 1 leaves the stored 5 as it is; level 11 starts its timer from TempTimer, so one
		// frame later it reads 50 - 0.02 = 49.98.
		Load(1);
		Assert.Equal((4f, 5), (Get<Slider>("MilkSlider").maxValue, PlayerPrefs.GetInt("LevelsUnlocked")));
		Load(2);
		Assert.Equal(7, Get<Slider>("MilkSlider").maxValue);
		Load(10);
		Assert.False(On("Camera2"));
		Load(11);
		Assert.True(Get<GameManager>("GameManager").allowTimer);
		Assert.Equal(49.98f, Get<GameManager>("GameManager").Level_clockTime, 3);
	}

	[Fact]
	public void CountdownShowsTheClockAndFailsOnce () {
		Load(6);
		GameManager game = Get<GameManager>("GameManager");
		game.allowTimer = true;
		// One frame takes 0.02 off: 125.70 seconds are 2 minutes and 5 whole seconds, shown as
		// 02:05.
		game.Level_clockTime = 125.72f;
		Engine.Step(0.02f);
		Assert.Equal(125.7f, game.Level_clockTime, 3);
		Assert.Equal("02:05", Get<Text>("TimerText").text);
		game.Level_clockTime = 1.1f;
		Play("wait 2.5");
		Assert.Equal((1, true), (Count("An ad was shown"), On("LevelFailedPanel")));
	}

	[Fact]
	public void StoppingAtEachStopPicksUpAndCompletes () {
		Load(1);
		BusManager bus = Get<BusManager>("BusManager");
		// stay reaches the stop's OnTriggerStay in the action's own frame; both counters fall from
		// 2 to 1 and the arrow moves on to the next stop.
		Play("stay Player Stop1");
		Assert.Equal((1, 1, "1", "1"), (bus.stopsLeft, bus.StudentsPicked, Get<Text>("StopsLeftText").text, Get<Text>("StudentsPickedText").text));
		Assert.Equal((1, 1), (Count("Arrow's sound played"), Get<LookAt>("Arrow").index));
		// The complete panel comes about two seconds after the last stop: not yet at 1.9, shown by
		// 2.1.
		Play("stay Player Stop2", "wait 1.9");
		Assert.False(On("LevelCompletePanel"));
		Play("wait 0.2");
		Assert.True(On("LevelCompletePanel"));
	}

	[Fact]
	public void AStopCountsOnceAndOnlyBelowWalkingPace () {
		Load(1);
		// A z velocity of 1.5 is too fast to count; 1.4 counts, but the same stop counts only
		// once.
		Play("speed Player 1.5", "stay Player Stop1");
		Assert.Equal(2, Get<BusManager>("BusManager").stopsLeft);
		Play("speed Player 1.4", "stay Player Stop1", "stay Player Stop1");
		Assert.Equal(1, Get<BusManager>("BusManager").stopsLeft);
	}

	[Fact]
	public void ArrowFacesTheCurrentStop () {
		Load(1);
		// From the origin, Stop1 at x 10 is a yaw of 90 degrees, a quaternion with y = sin 45° ≈
		// 0.7071; Stop2 at x -10 gives -0.7071.
		Assert.Equal(0.7071f, Get("Arrow").transform.rotation.y, 3);
		Get<LookAt>("Arrow").index = 1;
		Engine.Step(0.02f);
		Assert.Equal(-0.7071f, Get("Arrow").transform.rotation.y, 3);
	}

	[Fact]
	public void CrashingTheMilkTankerSpillsAndFails () {
		Load(6);
		Play("enter Player FactoryPoint");
		Assert.False(On("Arrow") || On("FactoryPoint"));
		Get<Image>("TankFillBar").fillAmount = 0.8f;
		// Fill 0.8 drains toward 0.5: between 0.55 and 0.75 after half a second, and settled at
		// 0.5 after one and a half.
		Play("hit Player Wall", "wait 0.5");
		Assert.InRange(Get<Image>("TankFillBar").fillAmount, 0.55f, 0.75f);
		Play("wait 1");
		Assert.Equal(0.5f, Get<Image>("TankFillBar").fillAmount, 3);
		Play("wait 1");
		Assert.True(On("LevelFailedPanel"));
	}

	[Fact]
	public void OnlyHitsOffTheRoadOnLevelsSixAndEightSpillMilk () {
		Load(6);
		Play("hit Player Road", "wait 2.1");
		Load(1);
		Play("hit Player Wall", "wait 2.1");
		Assert.Equal((false, 0), (Get<CollisionCheck>("Player").SpillMilk, Count("An ad was shown")));
	}

	[Theory]
	[InlineData("LevelComplete", 0, 4)]
	[InlineData("LevelComplete", 5, 5)]
	[InlineData("LevelFailed", 0, 3)]
	public void LevelEndShowsItsPanelAndAnAd (string end, int stored, int unlocked) {
		PlayerPrefs.SetInt("LevelsUnlocked", stored);
		Load(3);
		GameManager game = Get<GameManager>("GameManager");
		game.allowTimer = true;
		// Click hands the coroutine's name to StartCoroutine(string); the IEnumerator overload is
		// skipped, because converting a string to it throws InvalidCastException.
		Play("click GameManager StartCoroutine " + end, "wait 1.9");
		Assert.Equal((end == "LevelComplete", false), (game.allowTimer, On(end + "Panel")));
		Play("wait 0.2");
		Assert.Equal((end == "LevelComplete", false, false), (game.isParked, game.allowTimer, Get<AudioListener>("Camera").enabled));
		Assert.Equal((false, false, true, 0f), (On("InGame"), On("PauseButton"), On(end + "Panel"), Time.timeScale));
		// From level 3, completing raises a stored 0 to 4 but leaves a stored 5 as it is, while
		// failing ends at 3.
		Assert.Equal((unlocked, 1), (PlayerPrefs.GetInt("LevelsUnlocked"), Count("An ad was shown")));
		Assert.True(Scale(end + "Panel") < 1);
		// The panel's tween runs on unscaled time, so it reaches full size while timeScale stands
		// at 0.
		Play("wait 1");
		Assert.Equal(1, Scale(end + "Panel"));
	}

	[Fact]
	public void PauseStandsTheGameOnceAndResumeRunsIt () {
		Load(1);
		Play("click UIController PauseGame");
		Assert.Equal((0f, false, false, true), (Time.timeScale, On("InGame"), On("PauseButton"), On("PausePanel")));
		// A second PauseGame while paused changes nothing, and the panel still grows to 1 at
		// timeScale 0.
		Play("wait 0.5", "click UIController PauseGame", "wait 0.5");
		Assert.Equal(1, Scale("PausePanel"));
		Play("click UIController ResumeGame");
		Assert.Equal((1f, true, true, false, 0.5f), (Time.timeScale, On("InGame"), On("PauseButton"), On("PausePanel"), Scale("PausePanel")));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", -1));
	}

	[Fact]
	public void AfterALevelRestartGoToTheMenuOrToTheNextLevel () {
		Load(3);
		foreach ((string click, int level) in new[] { ("RestartRetry", 3), ("LoadNextLevel", 4), ("BackToMM", 0) }) {
			GameObject before = Get("GameManager");
			Time.timeScale = 0;
			// Time is stopped first, as it is on an end panel; each click must set it back to 1
			// and build a new GameManager.
			Play("click UIController " + click, "wait 0.02");
			Assert.Equal((level, 1f, false), (Application.loadedLevel, Time.timeScale, before == Get("GameManager")));
		}
		Load(6);
		Play("click UIController LoadNextLevel");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void CamerasCycleAndTheTopCameraLooksStraightDown () {
		Load(1);
		Func<(bool, bool, bool, bool)> views = () => (On("Camera"), On("FirstPersonCamera"), On("Dashboard"), On("TopCamera"));
		Assert.Equal((true, false, false, false), views());
		Play("click UIController newcamchange");
		Assert.Equal((false, true, true, false), views());
		Play("click UIController newcamchange");
		Assert.Equal((false, false, false, true), views());
		// An arbitrary turn for the cycle to undo: Euler(90, yaw, 0) makes x equal w and y equal
		// -z whatever the yaw, so the asserts below check a straight-down view.
		Get("TopCamera").transform.rotation = Quaternion.Euler(10, 20, 30);
		Play("click UIController newcamchange");
		Quaternion r = Get("TopCamera").transform.rotation;
		Assert.Equal(r.x, r.w, 4);
		Assert.Equal(r.y, -r.z, 4);
		Assert.Equal((true, false, false, false), views());
		Play("click UIController newcamchange");
		Assert.Equal((false, true, true, false), views());
		Play("click UIController CamChange");
		Assert.Equal(1, Get<UIController>("UIController").camMode);
		Play("click UIController CamChange");
		Assert.Equal(0, Get<UIController>("UIController").camMode);
	}

	[Fact]
	public void GearsPedalsAndBrake () {
		Load(1);
		UIController ui = Get<UIController>("UIController");
		RectTransform handle = Get<RectTransform>("GearHandle");
		Play("click UIController Gear_Drive", "click UIController HitGasDown");
		Assert.Equal((1f, 26f, 75f, 1f), (ui.isAccelerate, handle.localPosition.x, handle.localPosition.y, ui.gearNo));
		Play("click UIController HitGasUp");
		Assert.Equal(0, ui.gearNo);
		Play("click UIController Gear_N");
		Assert.Equal((0f, -2f), (ui.isAccelerate, handle.localPosition.y));
		Play("click UIController Gear_Reverse", "click UIController HitGasDown", "click UIController isBrake true");
		Assert.Equal((-1f, -87f, -1f, true), (ui.isAccelerate, handle.localPosition.y, ui.gearNo, ui.isBraking));
	}

	[Fact]
	public void SoundSliderSwitchesTheListenerThreeSecondsLater () {
		Load(1);
		AudioListener listener = Get<AudioListener>("Camera");
		// The listener follows the slider only three seconds after DelaySound starts: still on at
		// 2.9, off by 3.1.
		Play("click SoundSlider set_value 0", "click UIController StartCoroutine DelaySound", "wait 2.9");
		Assert.True(listener.enabled);
		Play("wait 0.2");
		Assert.False(listener.enabled);
		Play("click SoundSlider set_value 1", "click UIController StartCoroutine DelaySound", "wait 3.1");
		Assert.True(listener.enabled);
	}
}
