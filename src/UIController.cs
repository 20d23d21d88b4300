/*
 * Runs the in-game UI of a driving level, with methods meant to be called by buttons: pausing and
 * resuming, the level complete and level failed panels, scene loading, camera switching and gear
 * selection. Time.timeScale serves as the pause state, and the end panels freeze the game the same
 * way. The gear methods set isAccelerate, and HitGasDown copies it into gearNo for as long as the
 * gas is held. Awake must find the object named "Camera" before Start turns its listener back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIController : MonoBehaviour {
		
		/// <summary>
		/// Gear direction: 1 for drive, 0 for neutral, -1 for reverse.
		/// </summary>
		public float isAccelerate;
		public bool isBraking;
		public GameObject UI_LevelObjective;
		public GameObject UI_MilkSlider;
		public GameObject UI_GearHandle;
		public GameObject UI_PauseButton;
		public GameObject UI_InGame;
		public GameObject UI_PausePanel;
		public GameObject UI_LevelCompletePanel;
		public GameObject UI_LevelFailedPanel;
		public GameObject UI_Camera;
		public GameObject UI_Dashboard;
		public GameObject MainCam;
		public GameObject soundSlider;
		public GameObject topcamera;
		public GameObject firstperson;
		private int soundtemp;
		public int camMode;
		public int camnew;
		public static float soundValue;
		/// <summary>
		/// Throttle value: the gear direction while gas is held, 0 once it is released.
		/// </summary>
		public float gearNo;
		
		void Awake () {
				// Found by name, so a scene without an object named "Camera" fails here and again
				// in Start.
				MainCam = GameObject.Find("Camera");
				MainCam.GetComponent<AudioListener> ().enabled = false;
		}
		
		void Start () {
				// State 4 is the view shown by MainCam in newcamchange's cycle.
				camnew = 4;
				topcamera.SetActive(false);
				firstperson.SetActive(false);
				UI_Dashboard = GameObject.Find ("Dashboard");
				UI_Dashboard.SetActive (false);
				MainCam.GetComponent<AudioListener>().enabled = true;
				UI_Camera = GameObject.Find ("Camera2");
				isAccelerate = 0;
				isBraking = false;
				// The end panels start at half scale so that the BounceIn tween to 1 makes them
				// grow.
				UI_LevelFailedPanel.GetComponent<RectTransform>().localScale = new Vector3 (0.5f,0.5f,0.5f);
				UI_LevelCompletePanel.GetComponent<RectTransform>().localScale = new Vector3 (0.5f,0.5f,0.5f);
				camMode = 0;
		}
		
		/// <summary>
		/// Waits three seconds, then sets the listener from the slider: 0 turns it off, 1 turns it
		/// on, and any other value leaves it as it is.
		/// </summary>
		IEnumerator DelaySound(){
				yield return new WaitForSeconds (3);
				if(soundSlider.GetComponent<Slider>().value == 0)
				{
						MainCam.GetComponent<AudioListener>().enabled = false;
				} 
				if(soundSlider.GetComponent<Slider>().value == 1)
				{
						MainCam.GetComponent<AudioListener>().enabled = true;
	
				}
		}
		
		void Update () {
		}
		
		
		
		public void CamChange (){
				// Toggles between 0 and 1. Any other value stays unchanged.
				if (camMode == 0) {
						camMode = 1;
				} else if (camMode == 1) {
						camMode = 0; 
				}
		}

		public void newcamchange(){
				// Cycles 4 (main camera) to 5 (first person with dashboard) to 6 (top camera) and
				// back to 4. Other values do nothing.
				if (camnew == 4) {
						camnew = 5;
						firstperson.SetActive (true);
						UI_Dashboard.SetActive (true);
						MainCam.SetActive(false);
						topcamera.SetActive(false);
				}
				else if (camnew == 5) {

						camnew = 6;
						topcamera.SetActive (true);
						firstperson.SetActive (false);
						UI_Dashboard.SetActive (false);
						MainCam.SetActive(false);
				}else if(camnew == 6){

						camnew = 4;
						MainCam.SetActive (true);
						topcamera.SetActive (false);
						firstperson.SetActive (false);
						UI_Dashboard.SetActive (false);	
				}
		}
		
		
		public void PauseGame() {
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().Play ();
				// Acts only at normal speed, so pressing again while paused just plays the click.
				if(Time.timeScale == 1)
				{
						Time.timeScale = 0f;
						UI_InGame.SetActive(false);
						UI_PausePanel.SetActive(true);
						UI_PauseButton.SetActive(false);
						TweenScale.Begin(UI_PausePanel, 1f, new Vector3 (1f,1f,1f)).method = UITweener.Method.BounceIn;
				}
		}
		
		public void BackToMM(){
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().Play ();
				Application.LoadLevel(0);
				// Resets time scale so that the loaded scene does not start frozen.
				Time.timeScale = 1f;
		}
		
		public void RestartRetry() {
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().Play ();
				Application.LoadLevel(Application.loadedLevel);
				Time.timeScale = 1f;	
		}
		
		
		public void ResumeGame() {
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().Play ();
				TweenScale.Begin(UI_PausePanel, 0.5f, new Vector3 (0.5f,0.5f,0.5f)).method = UITweener.Method.BounceOut;
				Time.timeScale = 1f;
				PlayerPrefs.SetInt("Sound",soundtemp);
				UI_InGame.SetActive(true);
				UI_PausePanel.SetActive(false);
				// Restores the half scale so the next pause grows from 0.5 again.
				UI_PausePanel.GetComponent<RectTransform>().localScale = new Vector3 (0.5f,0.5f,0.5f);
				UI_PauseButton.SetActive(true);
		}
		
		public void LevelComplete() {
				
				GameObject.Find ("GameManager").GetComponent<GameManager> ().allowTimer = false;
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().Play ();
				Time.timeScale = 0f;
				UI_InGame.SetActive(false);
				UI_PauseButton.SetActive(false);
				UI_LevelCompletePanel.SetActive(true);
				TweenScale.Begin(UI_LevelCompletePanel, 1f, new Vector3 (1f,1f,1f)).method = UITweener.Method.BounceIn;
				// Example: finishing scene 3 with LevelsUnlocked at 2 stores 4. A lower index
				// never lowers the stored value.
				if (Application.loadedLevel + 1 > PlayerPrefs.GetInt("LevelsUnlocked"))
					PlayerPrefs.SetInt("LevelsUnlocked",Application.loadedLevel + 1);
				GameObject.Find ("UnityAds").SendMessage("ShowUnityVideo");
		}
		public void LevelFailed() {
				GameObject.Find ("GameManager").GetComponent<GameManager> ().allowTimer = false;
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().Play ();
				Time.timeScale = 0f;
				UI_InGame.SetActive(false);
				UI_PauseButton.SetActive(false);
				UI_LevelFailedPanel.SetActive(true);
				TweenScale.Begin(UI_LevelFailedPanel, 1f, new Vector3 (1f,1f,1f)).method = UITweener.Method.BounceIn;
				GameObject.Find ("UnityAds").SendMessage("ShowUnityVideo");
		}
		
		public void LoadNextLevel() {
				// Scene 6 wraps back to scene 0.
				if (Application.loadedLevel == 6){
						Application.LoadLevel(0);
				}
				else 
						Application.LoadLevel (Application.loadedLevel + 1);
		}
		
		
		
		public void HitGasDown(){
				gearNo = isAccelerate;
		}
		
		public void HitGasUp(){
				gearNo = 0;
		}
		
		
		public void Gear_Drive(){
				isAccelerate = 1;
				// Moves the handle to the drive slot. Neutral and reverse use y -2 and -87.
				UI_GearHandle.GetComponent<RectTransform> ().localPosition = new Vector3 (26, 75, 0);
		}
		
		public void Gear_N(){
				isAccelerate = 0;
				UI_GearHandle.GetComponent<RectTransform> ().localPosition = new Vector3 (26, -2, 0);
		}
		
		public void Gear_Reverse(){
				isAccelerate = -1;	
				UI_GearHandle.GetComponent<RectTransform> ().localPosition = new Vector3 (26, -87, 0);
		}
		
		
		public void isBrake(bool brake){
				isBraking = brake;
		}
}
