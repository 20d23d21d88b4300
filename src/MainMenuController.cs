/*
 * Runs the main menu. Its buttons switch between the main and level-selection panels with a click
 * sound and open store and policy pages. It enables level buttons from saved progress and loads a
 * chosen scene behind a loading splash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

	public GameObject MainPanel,LevelSelectionPanel;

    public GameObject[] LevelsButton;

    public GameObject LoadingSplash;

    public GameObject[] LockSprites;
	
	private int MaxLevelsUnlocked;
	
	public int soundCheck;
	
	
	public void PrivacyPolicy()
	{
		Application.OpenURL("http://studio.example/privacy.html");
	}

	// Use this for initialization
	void Start () 
	{
        Debug.Log(PlayerPrefs.GetInt("LevelsUnlocked"));
        Time.timeScale = 1;
        
        if(soundCheck == 0)
		{
		}
		
		if(soundCheck == 1)
		{
		}
        GameObject.Find("Camera").GetComponent<AudioListener>().enabled = true;
       // Buttons 0 to LevelsUnlocked-1 become interactable. A stored 3 enables the first three,
       // and the default 0 enables none.
       MaxLevelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked", 0);
		for(int i=0; i<MaxLevelsUnlocked; i++)
		{
			LevelsButton[i].GetComponent<Button> ().interactable = true;
		}
	}
		
		// Update is called once per frame
		void Update () 
	{
	}
	
	public void Play()
	{
        this.gameObject.GetComponent<AudioSource>().Play();
        MainPanel.SetActive (false);		
		LevelSelectionPanel.SetActive (true);
    }
    public void More()
    {
        this.gameObject.GetComponent<AudioSource>().Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    public void Rate()
    {
        this.gameObject.GetComponent<AudioSource>().Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }
	
	public void BackToMainPanel()
	{
        this.gameObject.GetComponent<AudioSource>().Play();
        LevelSelectionPanel.SetActive (false);
        MainPanel.SetActive(true);
        // Returning to the main panel resets the selection panel's scale to 0.75.
        LevelSelectionPanel.GetComponent<RectTransform>().localScale = new Vector3(0.75f,0.75f,0.75f);
    }

    public void LoadParticularLevel(int levelNo)
	{
        this.gameObject.GetComponent<AudioSource>().Play();
        // The coroutine's WaitForSeconds depends on scaled time, so a zero timeScale left by a
        // paused level would block loading.
        Time.timeScale = 1;
        MainPanel.SetActive(false);
        // Started by name, with the level number passed as its single argument.
        StartCoroutine("LoadingLevel",levelNo);
    }
	

    IEnumerator LoadingLevel(int lvlNo)
    {
        // The click sound gets a second to play before the splash appears and the scene is
        // replaced by index.
        yield return new WaitForSeconds(1);
        LoadingSplash.SetActive(true);
        LevelSelectionPanel.SetActive(false);
        Application.LoadLevel(lvlNo);
    }
	
	
}
