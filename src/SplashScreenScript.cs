/*
 * Counts duration down every frame, then loads scene index 1. Any left click during the splash
 * opens sponsorURL.
 */
using UnityEngine;

public class SplashScreenScript : MonoBehaviour {

	public float duration;
	public string sponsorURL;

	void Start () {
	
	}

	void Update () {
		if (duration > 0) {
			duration -= Time.deltaTime;
		} else {
			Application.LoadLevel (1);
			duration = 0;
		}

		if (Input.GetMouseButtonDown (0)) {
			Application.OpenURL(sponsorURL);
		}
	}
}
