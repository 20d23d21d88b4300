using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	readonly StringWriter output = new StringWriter();

	public GameTests () {
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		Console.SetOut(output);
	}

	static void Play (params string[] actions) { foreach (string a in actions) Actions.Run(a); }
	static GameObject Get (string name) { return Engine.objects.Find(o => o.name == name); }
	static T Get<T> (string name) { return Get(name).GetComponent<T>(); }
	int Count (string text) { return output.ToString().Split(text).Length - 1; }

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
		Assert.True(Get<Button>("Level3").interactable);
		Assert.False(Get<Button>("Level4").interactable);
		Assert.True(Get<AudioListener>("Camera").enabled);
	}

	[Fact]
	public void PlayAndBackSwitchPanels () {
		Load(0);
		Play("click MainMenu Play");
		Assert.Equal(1, Count("MainMenu's sound played"));
		Assert.False(Get("MainPanel").activeSelf);
		Assert.True(Get("LevelSelectionPanel").activeSelf);
		Play("click MainMenu BackToMainPanel");
		Assert.False(Get("LevelSelectionPanel").activeSelf);
		Assert.Equal(0.75f, Get("LevelSelectionPanel").transform.localScale.x);
		Assert.True(Get("MainPanel").activeSelf);
	}

	[Fact]
	public void LevelSelectLoadsTheLevelAfterASecond () {
		Load(0);
		GameObject splash = Get("LoadingSplash"), selection = Get("LevelSelectionPanel");
		selection.SetActive(true);
		Play("click MainMenu LoadParticularLevel 6");
		Assert.False(Get("MainPanel").activeSelf);
		Play("wait 0.9");
		Assert.False(splash.activeSelf);
		Assert.Equal(0, Application.loadedLevel);
		Play("wait 0.2");
		Assert.True(splash.activeSelf);
		Assert.False(selection.activeSelf);
		Assert.Equal(6, Application.loadedLevel);
	}

	[Fact]
	public void LinksOpenTheirUrls () {
		Load(0);
		Play("click MainMenu More", "click MainMenu Rate", "click MainMenu PrivacyPolicy");
		Assert.Equal(3, Count("Opened http"));
		Assert.Equal(2, Count("MainMenu's sound played"));
	}

	[Fact]
	public void LanguageListShowsTheKnownLanguagesAndPicksOne () {
		PlayerPrefs.SetString("Language", "French");
		Load(0);
		UIPopupList list = Get<UIPopupList>("Language");
		Assert.Equal(new[] { "English", "French" }, list.items);
		Assert.Equal("French", list.value);
		Play("click Language set_value English");
		Assert.Equal("English", Localization.language);
	}

	[Fact]
	public void WithNoKnownLanguagesTheListKeepsItsItems () {
		Application.LoadLevel(0);
		Localization.knownLanguages = null;
		Get<UIPopupList>("Language").items.Add("Old");
		Play("click Language set_value French");
		Assert.Equal(new[] { "Old" }, Get<UIPopupList>("Language").items);
		Assert.Equal("French", Localization.language);
	}

	[Fact]
	public void LevelStartShowsTheObjectiveThenStartsLevelSixsTimer () {
		Load(6);
		Assert.Equal(6, PlayerPrefs.GetInt("LevelsUnlocked"));
		GameObject objective = Get("LevelObjective");
		Play("wait 2.9");
		Assert.Equal(1, objective.transform.localScale.x);
		Play("wait 0.6");
		Assert.InRange(objective.transform.localScale.x, 0.01f, 0.99f);
		Assert.False(Get<GameManager>("GameManager").allowTimer);
		Play("wait 0.6");
		Assert.False(objective.activeSelf);
		Assert.Equal(0, objective.transform.localScale.x);
		Assert.True(Get<GameManager>("GameManager").allowTimer);
	}

	[Fact]
	public void LevelStartBranchesByLevel () {
		PlayerPrefs.SetInt("LevelsUnlocked", 5);
		PlayerPrefs.SetFloat("TempTimer", 50);
		Load(1);
		Assert.Equal(4, Get<Slider>("MilkSlider").maxValue);
		Assert.Equal(5, PlayerPrefs.GetInt("LevelsUnlocked"));
		Load(2);
		Assert.Equal(7, Get<Slider>("MilkSlider").maxValue);
		Load(10);
		Assert.False(Get("Camera2").activeSelf);
		Load(11);
		Assert.True(Get<GameManager>("GameManager").allowTimer);
		Assert.Equal(49.98f, Get<GameManager>("GameManager").Level_clockTime, 3);
	}

	[Fact]
	public void CountdownShowsTheClockAndFailsOnce () {
		Load(6);
		GameManager game = Get<GameManager>("GameManager");
		game.allowTimer = true;
		game.Level_clockTime = 125.72f;
		Engine.Step(0.02f);
		Assert.Equal(125.7f, game.Level_clockTime, 3);
		Assert.Equal("02:05", Get<Text>("TimerText").text);
		game.Level_clockTime = 1.1f;
		Play("wait 2.5");
		Assert.Equal(1, Count("An ad was shown"));
		Assert.True(Get("LevelFailedPanel").activeSelf);
	}

	[Fact]
	public void StoppingAtEachStopPicksUpAndCompletes () {
		Load(1);
		BusManager bus = Get<BusManager>("BusManager");
		Play("stay Player Stop1");
		Assert.Equal((1, 1), (bus.stopsLeft, bus.StudentsPicked));
		Assert.Equal(("1", "1"), (Get<Text>("StopsLeftText").text, Get<Text>("StudentsPickedText").text));
		Assert.Equal(1, Count("Arrow's sound played"));
		Assert.Equal(1, Get<LookAt>("Arrow").index);
		Play("stay Player Stop2", "wait 1.9");
		Assert.False(Get("LevelCompletePanel").activeSelf);
		Play("wait 0.2");
		Assert.True(Get("LevelCompletePanel").activeSelf);
	}

	[Fact]
	public void AStopCountsOnceAndOnlyBelowWalkingPace () {
		Load(1);
		Play("speed Player 1.5", "stay Player Stop1");
		Assert.Equal(2, Get<BusManager>("BusManager").stopsLeft);
		Play("speed Player 1.4", "stay Player Stop1", "stay Player Stop1");
		Assert.Equal(1, Get<BusManager>("BusManager").stopsLeft);
	}

	[Fact]
	public void ArrowFacesTheCurrentStop () {
		Load(1);
		Assert.Equal(0.7071f, Get("Arrow").transform.rotation.y, 3);
		Get<LookAt>("Arrow").index = 1;
		Engine.Step(0.02f);
		Assert.Equal(-0.7071f, Get("Arrow").transform.rotation.y, 3);
	}

	[Fact]
	public void CrashingTheMilkTankerSpillsAndFails () {
		Load(6);
		Play("enter Player FactoryPoint");
		Assert.False(Get("Arrow").activeSelf || Get("FactoryPoint").activeSelf);
		Get<Image>("TankFillBar").fillAmount = 0.8f;
		Play("hit Player Wall", "wait 0.5");
		Assert.InRange(Get<Image>("TankFillBar").fillAmount, 0.55f, 0.75f);
		Play("wait 1");
		Assert.Equal(0.5f, Get<Image>("TankFillBar").fillAmount, 3);
		Play("wait 1");
		Assert.True(Get("LevelFailedPanel").activeSelf);
	}

	[Fact]
	public void OnlyHitsOffTheRoadOnLevelsSixAndEightSpillMilk () {
		Load(6);
		Play("hit Player Road", "wait 2.1");
		Load(1);
		Play("hit Player Wall", "wait 2.1");
		Assert.False(Get<CollisionCheck>("Player").SpillMilk);
		Assert.Equal(0, Count("An ad was shown"));
	}

	[Theory]
	[InlineData("LevelComplete", 4)]
	[InlineData("LevelFailed", 3)]
	public void LevelEndShowsItsPanelAndAnAd (string end, int unlocked) {
		Load(3);
		GameManager game = Get<GameManager>("GameManager");
		game.allowTimer = true;
		Play("click GameManager StartCoroutine " + end, "wait 1.9");
		Assert.Equal(end == "LevelComplete", game.allowTimer);
		Assert.False(Get(end + "Panel").activeSelf);
		Play("wait 0.2");
		Assert.Equal(end == "LevelComplete", game.isParked);
		Assert.False(game.allowTimer || Get<AudioListener>("Camera").enabled);
		Assert.False(Get("InGame").activeSelf || Get("PauseButton").activeSelf);
		Assert.True(Get(end + "Panel").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(unlocked, PlayerPrefs.GetInt("LevelsUnlocked"));
		Assert.Equal(1, Count("An ad was shown"));
		Play("wait 1");
		Assert.Equal(1, Get(end + "Panel").transform.localScale.x);
	}

	[Fact]
	public void PauseStandsTheGameOnceAndResumeRunsIt () {
		Load(1);
		Play("click UIController PauseGame");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Get("InGame").activeSelf || Get("PauseButton").activeSelf);
		Assert.True(Get("PausePanel").activeSelf);
		Play("wait 0.5", "click UIController PauseGame", "wait 0.5");
		Assert.Equal(1, Get("PausePanel").transform.localScale.x);
		Play("click UIController ResumeGame");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Get("PausePanel").activeSelf);
		Assert.Equal(0.5f, Get("PausePanel").transform.localScale.x);
		Assert.True(Get("InGame").activeSelf && Get("PauseButton").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", -1));
	}

	[Fact]
	public void AfterALevelRestartGoToTheMenuOrToTheNextLevel () {
		Load(3);
		Time.timeScale = 0;
		Play("click UIController RestartRetry", "wait 0.02");
		Assert.Equal((3, 1f), (Application.loadedLevel, Time.timeScale));
		Time.timeScale = 0;
		Play("click UIController LoadNextLevel", "wait 0.02");
		Assert.Equal((4, 1f), (Application.loadedLevel, Time.timeScale));
		Time.timeScale = 0;
		Play("click UIController BackToMM", "wait 0.02");
		Assert.Equal((0, 1f), (Application.loadedLevel, Time.timeScale));
		Load(6);
		Play("click UIController LoadNextLevel");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void CamerasCycleAndTheTopCameraLooksStraightDown () {
		Load(1);
		Play("click UIController newcamchange");
		Assert.True(Get("FirstPersonCamera").activeSelf && Get("Dashboard").activeSelf);
		Assert.False(Get("Camera").activeSelf || Get("TopCamera").activeSelf);
		Play("click UIController newcamchange");
		Assert.True(Get("TopCamera").activeSelf);
		Assert.False(Get("Camera").activeSelf || Get("FirstPersonCamera").activeSelf || Get("Dashboard").activeSelf);
		Get("TopCamera").transform.rotation = Quaternion.Euler(10, 20, 30);
		Play("click UIController newcamchange");
		Quaternion r = Get("TopCamera").transform.rotation;
		Assert.Equal(r.x, r.w, 4);
		Assert.Equal(r.y, -r.z, 4);
		Assert.True(Get("Camera").activeSelf);
		Assert.False(Get("TopCamera").activeSelf || Get("FirstPersonCamera").activeSelf || Get("Dashboard").activeSelf);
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
		Play("click SoundSlider set_value 0", "click UIController StartCoroutine DelaySound", "wait 2.9");
		Assert.True(listener.enabled);
		Play("wait 0.2");
		Assert.False(listener.enabled);
		Play("click SoundSlider set_value 1", "click UIController StartCoroutine DelaySound", "wait 3.1");
		Assert.True(listener.enabled);
	}
}
