/*
 * Holds two counters, stops left and students picked, for other scripts.
 */
using UnityEngine;

public class BusManager : MonoBehaviour {

	public int stopsLeft;
	public int StudentsPicked;
}
