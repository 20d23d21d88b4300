using UnityEngine;

public class LookAt : MonoBehaviour {
	public GameObject[] stops;
	public int index;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// index must stay within stops; HouseStop raises it once per stop reached.
		this.transform.LookAt (stops [index].transform.position);
	}
}
