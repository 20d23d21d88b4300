/*
 * Counts a bus stop as served when the player lingers slowly inside its trigger. It then updates
 * the BusManager counters, the on-screen texts and the guide arrow, and finishes the level once no
 * stops remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseStop : MonoBehaviour {

    public GameObject busManager;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerStay(Collider collider)
    {
        if(collider.gameObject.tag == "Player")
        {
            // The vehicle must be below 1.5 units per second. The enabled check, together with
            // disabling the collider afterwards, makes each stop count only once.
            if(collider.gameObject.rigidbody.velocity.magnitude < 1.5f && this.gameObject.collider.enabled == true)
            {
				busManager.GetComponent<BusManager>().stopsLeft--;
				busManager.GetComponent<BusManager>().StudentsPicked--;
                GameObject.Find("StopsLeftText").GetComponent<Text>().text = busManager.GetComponent<BusManager>().stopsLeft.ToString();
                GameObject.Find("StudentsPickedText").GetComponent<Text>().text = busManager.GetComponent<BusManager>().StudentsPicked.ToString();
				GameObject.Find("Arrow").GetComponent<AudioSource>().Play();
                // Moves the arrow's LookAt to the next entry in its stops array.
                GameObject.Find("Arrow").GetComponent<LookAt>().index++;

                // LevelComplete starts only when stopsLeft reaches exactly zero.
                if (busManager.GetComponent<BusManager>().stopsLeft == 0)
                    GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelComplete");
                this.gameObject.collider.enabled = false;
            }
        }
    }
}
