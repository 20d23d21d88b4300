using UnityEngine;
using UnityEngine.UI;

public class CollisionCheck : MonoBehaviour {

	public GameObject ParentBody;
    public bool SpillMilk = false;
    public float spillTime;
    public float fillAtImpact;
    // Use this for initialization
    void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {

       

        if (SpillMilk == true)
        {
            spillTime += Time.deltaTime;
            if (GameObject.Find("TankFillBar") != null)
            {
                // Lerp clamps its factor to 0..1, so the bar drains from fillAtImpact to
                // fillAtImpact - 0.3 over one second and then holds; 0.8 reaches 0.5 after 1 s.
                GameObject.Find("TankFillBar").GetComponent<Image>().fillAmount = Mathf.Lerp(fillAtImpact, fillAtImpact - 0.3f, spillTime / 1);
            }
        }
    }
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "FactoryPoint")
		{
            GameObject.Find("Arrow").SetActive(false);
            col.gameObject.SetActive (false);
		}
	}
	void OnCollisionEnter(Collision col)
	{
		if(this.gameObject.GetComponent<CollisionCheck>().enabled == true)
		{
			// Crashes only count in build indexes 6 and 8.
			if (Application.loadedLevel == 6 || Application.loadedLevel == 8)
			{
				if (col.gameObject.tag != "Terrain" && col.gameObject.tag != "Road" && SpillMilk == false)
				{
                    SpillMilk = true;
                    // Captured at impact so the drain starts from the current fill.
                    fillAtImpact = GameObject.Find("TankFillBar").GetComponent<Image>().fillAmount;
                    spillTime = 0;
                    GameObject.Find ("GameManager").GetComponent<GameManager> ().StartCoroutine ("LevelFailed");
				}
			}
		}
	}
}
