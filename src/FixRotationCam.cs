using UnityEngine;

public class FixRotationCam : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Forces pitch 90 and roll 0 every frame, overriding any parent tilt.
        this.gameObject.transform.rotation =  Quaternion.Euler(90, this.transform.eulerAngles.y, 0);

    }
}
