/*
 * Fixes the menu camera to a 0.6 aspect ratio, quits on Escape, and holds the onMore flag that
 * MenuButtonScript toggles.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {

	public bool onMore;

	void Start () {
		Camera.main.aspect = 0.6f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

	void OnApplicationQuit() {
		Debug.Log ("Quit####");
	}
}
