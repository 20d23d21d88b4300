/*
 * Runs one level's lifecycle. Start records unlock progress in PlayerPrefs, sets up the scene's
 * UI, and starts the intro coroutine that hides the objective panel. While allowTimer is set,
 * Update counts the clock down. The LevelComplete and LevelFailed coroutines are started by name
 * from other scripts, and each hands control to the UIController after a two-second wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public GameObject UIController;
	public Vector3 SpawnPosition;
	public float SpawnAngle;
	public GameObject[] Vehicles;
	public bool isParked = false;
	public float Level_clockTime;
	public bool allowTimer = false;
	public GameObject Camera2;
	// Use this for initialization
	void Start () 
	{
		// WaitForSeconds uses scaled time, so with a timeScale of zero the coroutines below would
		// never resume.
		Time.timeScale = 1;
	
        if(Application.loadedLevel == 11)
        {
            // In scene 11 the countdown resumes from the value stored under "TempTimer" and runs
            // at once, with no intro delay.
            Level_clockTime = PlayerPrefs.GetFloat("TempTimer");
            allowTimer = true;
        }

        if (Application.loadedLevel == 10)
        {
            Camera2.SetActive(false);
        }

        // Stored progress only grows. Loading scene 5 with 3 stored writes 5, and the menu then
        // enables that many level buttons.
        if(Application.loadedLevel > PlayerPrefs.GetInt("LevelsUnlocked"))
        {
            PlayerPrefs.SetInt("LevelsUnlocked", Application.loadedLevel);
            Debug.Log(PlayerPrefs.GetInt("LevelsUnlocked"));
        }

        if (Application.loadedLevel == 1)
        {
            UIController.GetComponent<UIController>().UI_MilkSlider.GetComponent<Slider>().maxValue = 4;
        }
        if (Application.loadedLevel == 0)
        {
            UIController.GetComponent<UIController>().UI_MilkSlider.GetComponent<Slider>().maxValue = 4;
        }
        if (Application.loadedLevel == 2)
        {
            UIController.GetComponent<UIController>().UI_MilkSlider.GetComponent<Slider>().maxValue = 7;
        }
		UIController = GameObject.Find ("UIController");
        StartCoroutine("GameInitializing");
    }
	
	public IEnumerator GameInitializing()
	{
        if (Application.loadedLevel == 11)
        {
            isParked = false;
        }
        else 
        {
           yield return new WaitForSeconds(3);
            isParked = false;
            // Shrinks the objective panel to zero over one second with a bounce. The next
            // one-second wait lets the tween finish before the panel is deactivated.
            TweenScale.Begin(UIController.GetComponent<UIController>().UI_LevelObjective, 1, new Vector3(0.0f, 0.0f, 0.0f)).method = UITweener.Method.BounceOut;
            yield return new WaitForSeconds(1);
            UIController.GetComponent<UIController>().UI_LevelObjective.SetActive(false);
            if (Application.loadedLevel == 6)
            {
				// In scene 6 the countdown starts only after the intro, so showing the objective
				// does not use up level time.
				allowTimer = true;
            }
        }
		
	}
	
	public IEnumerator LevelComplete()
	{
		yield return new WaitForSeconds (2);
		isParked = true;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = false;
		UIController.GetComponent<UIController> ().LevelComplete ();
	}
	
	public IEnumerator LevelFailed()
	{
        // The timer stops before the delay, so the clock cannot start a second failure while this
        // coroutine waits.
        allowTimer = false;
		yield return new WaitForSeconds (2);
		UIController.GetComponent<UIController> ().LevelFailed ();
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = false;
	}
	
	public void LevelTimer()
	{
		// The clock only decreases while it is positive. It can still end slightly negative: 0.01
		// left with a 0.02 frame gives -0.01.
		if (Level_clockTime > 0) 
		{
			Level_clockTime -= Time.deltaTime;
		} 
		
		// The cast truncates before the split. For 125.7 s the value becomes 125, giving minutes 2
		// and seconds 5, shown as "02:05".
		int seconds = (int)Level_clockTime % 60;
		int minutes = (int)Level_clockTime / 60;
		Debug.Log ("Minutes:" + minutes + " Seconds:" + seconds);
        if (Application.loadedLevel == 6)
        {
            GameObject.Find("TimerText").GetComponent<Text>().text = minutes.ToString("00") + ":" + seconds.ToString("00");

        }
    }
	
	// Update is called once per frame
	void Update () 
	{
		if (allowTimer == true)
		{
			LevelTimer ();

			// Failure fires below one second, when the display already reads 00:00. Clearing
			// allowTimer stops the coroutine from being started again next frame.
			if(Level_clockTime < 1)
			{
				StartCoroutine ("LevelFailed");
				allowTimer = false;
			}
		}
	}
}
