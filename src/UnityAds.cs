/*
 * Shows an ad, with no options, whenever ShowUnityVideo is called.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {

	public void ShowUnityVideo () {
		Advertisement.Show();
	}
}
