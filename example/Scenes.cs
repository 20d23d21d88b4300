// Builds the game's scenes in code, in place of Unity's scene files: just the objects, tags,
// components and inspector values that the scripts look up.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Every index from 1 to 11 gets the same builder, so the scene itself never tells the levels
	/// apart.
	/// </summary>
	public static void Register () {
		Engine.Register(0, Menu);
		for (int i = 1; i <= 11; i++) Engine.Register(i, Level);
	}

	/// <summary>
	/// RectTransform is added so the constructor makes it the transform; an object switched off
	/// here gets no Awake, as LoadLevel sends that only to objects that are active after the build.
	/// </summary>
	static GameObject Ui (string name, bool active = true, params Type[] types) {
		GameObject o = new GameObject(name, types.Append(typeof(RectTransform)).ToArray());
		o.SetActive(active);
		return o;
	}

	static GameObject Place (string name, float x, float z, string tag = "Untagged", params Type[] types) {
		GameObject o = new GameObject(name, types) { tag = tag };
		o.transform.position = new Vector3(x, 0, z);
		return o;
	}

	static void Menu () {
		new GameObject("Camera", typeof(AudioListener));
		MainMenuController menu = new GameObject("MainMenu", typeof(AudioSource)).AddComponent<MainMenuController>();
		menu.MainPanel = Ui("MainPanel");
		menu.LevelSelectionPanel = Ui("LevelSelectionPanel", false);
		menu.LoadingSplash = Ui("LoadingSplash", false);
		// All eleven buttons start locked; with 3 stored, the tests expect Level3 open and Level4
		// shut after the first frame.
		menu.LevelsButton = new GameObject[11];
		for (int i = 0; i < 11; i++) {
			menu.LevelsButton[i] = Ui("Level" + (i + 1), true, typeof(Button));
			menu.LevelsButton[i].GetComponent<Button>().interactable = false;
		}
		Localization.knownLanguages = new[] { "English", "French" };
		new GameObject("Language", typeof(LanguageSelection));
	}

	static void Level () {
		// Three cameras carry the MainCamera tag; FindGameObjectWithTag returns the first active
		// one in creation order, so the answer depends on which camera is on.
		Place("Camera", 0, 0, "MainCamera", typeof(AudioListener), typeof(AudioSource));
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.Camera2 = new GameObject("Camera2");
		game.Level_clockTime = 90;
		UIController ui = new GameObject("UIController").AddComponent<UIController>();
		game.UIController = ui.gameObject;
		ui.firstperson = Place("FirstPersonCamera", 0, 0, "MainCamera", typeof(AudioListener), typeof(AudioSource));
		ui.topcamera = Place("TopCamera", 0, 0, "MainCamera", typeof(AudioListener), typeof(AudioSource), typeof(FixRotationCam));
		Ui("Dashboard");
		ui.UI_LevelObjective = Ui("LevelObjective");
		ui.UI_MilkSlider = Ui("MilkSlider", true, typeof(Slider));
		ui.UI_GearHandle = Ui("GearHandle");
		ui.UI_PauseButton = Ui("PauseButton");
		ui.UI_InGame = Ui("InGame");
		ui.UI_PausePanel = Ui("PausePanel", false);
		// The pause panel starts at half scale, the size the tests find it at again after
		// resuming.
		ui.UI_PausePanel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		ui.UI_LevelCompletePanel = Ui("LevelCompletePanel", false);
		ui.UI_LevelFailedPanel = Ui("LevelFailedPanel", false);
		ui.soundSlider = Ui("SoundSlider", true, typeof(Slider));
		ui.soundSlider.GetComponent<Slider>().value = 1;
		new GameObject("UnityAds", typeof(UnityAds));
		Place("Player", 0, 0, "Player", typeof(Rigidbody), typeof(Collider), typeof(CollisionCheck));
		BusManager bus = new GameObject("BusManager").AddComponent<BusManager>();
		// Two to go and two counted, one each for the two house stops below.
		bus.stopsLeft = 2;
		bus.StudentsPicked = 2;
		LookAt arrow = new GameObject("Arrow", typeof(AudioSource)).AddComponent<LookAt>();
		// Seen from the arrow at the origin, Stop1 lies at a yaw of 90 degrees, Stop2 at -90 and
		// School at 0.
		arrow.stops = new[] { Place("Stop1", 10, 0, "Untagged", typeof(HouseStop), typeof(Collider)), Place("Stop2", -10, 0, "Untagged", typeof(HouseStop), typeof(Collider)), Place("School", 0, 10) };
		arrow.stops[0].GetComponent<HouseStop>().busManager = arrow.stops[1].GetComponent<HouseStop>().busManager = bus.gameObject;
		// These are held by no field, so scripts can reach them only by name.
		Ui("StopsLeftText", true, typeof(Text));
		Ui("StudentsPickedText", true, typeof(Text));
		Ui("TimerText", true, typeof(Text));
		Ui("TankFillBar", true, typeof(Image));
		Place("FactoryPoint", 0, 20, "FactoryPoint", typeof(Collider));
		Place("Road", 0, 0, "Road", typeof(Collider));
		// Untagged, unlike Road, so a hit on it is the off-road case.
		Place("Wall", 5, 5, "Untagged", typeof(Collider));
	}
}
