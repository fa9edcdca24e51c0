/*
 * Handles clicks on menu buttons. Pressing a button tagged song1 to song6 stores that tag under
 * "SongSelection" in PlayerPrefs. On release, the "more" button slides the camera between the menu
 * and the panel ten units below, and toggles MenuScript.onMore and the MoreMenuScript GUI. Any
 * other button records its mode in GlobalScript, then slides the camera sideways and loads the
 * MainStage scene.
 */
using UnityEngine;

public class MenuButtonScript : MonoBehaviour {

	public bool classicMode;
	public bool arcadeMode;
	public bool freeMode;
	public bool zenMode;
    public bool relayMode;
	public bool moreButton;

	MenuScript theMenu;

	void Start () {
		theMenu = FindObjectOfType <MenuScript> ();
		// The collider is added at runtime so this object receives OnMouseDown and OnMouseUp.
		gameObject.AddComponent<BoxCollider2D> ();
	}

	void OnMouseDown() {
		if (gameObject.tag == "song1") {
			Debug.Log ("Song 1: " + gameObject.tag);
			PlayerPrefs.SetString ("SongSelection","song1");
		} 
		if (gameObject.tag == "song2") {
			Debug.Log ("Song 2: " + gameObject.tag);
			PlayerPrefs.SetString ("SongSelection", "song2");
		} 
		if (gameObject.tag == "song3") {
			Debug.Log ("Song 3: " + gameObject.tag);
			PlayerPrefs.SetString ("SongSelection","song3");
		} 
		if (gameObject.tag == "song4") {
			Debug.Log ("Song 4: " + gameObject.tag);
			PlayerPrefs.SetString ("SongSelection","song4");
		} 
		if (gameObject.tag == "song5") {
			Debug.Log ("Song 5: " + gameObject.tag);
			PlayerPrefs.SetString ("SongSelection","song5");
		} 
		if (gameObject.tag == "song6") {
			Debug.Log ("Song 6: " + gameObject.tag);
			PlayerPrefs.SetString ("SongSelection","song6");
		} 
	}

	void OnMouseUp() {
		if (moreButton == true) {
			// The GUI is hidden before the camera moves back up, but shown only after the downward
			// move finishes, so the toggles do not appear mid-slide.
			if (theMenu.onMore == true) {
				hideMoreWindows ();
				LeanTween.move (Camera.main.gameObject, new Vector2( 0f,  0f), 0.5f).setEase(LeanTweenType.easeOutSine);
				theMenu.onMore = false;
			} else {
				LeanTween.move (Camera.main.gameObject, new Vector2( 0f,  -10f), 0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete (showMoreWindows);
				theMenu.onMore = true;
			}
			return;
		}

		// Each ticked flag overwrites the mode set by the previous one. If several are ticked, the
		// last in this order wins, so relay (5) beats all the others.
		if (classicMode == true) {
			GlobalScript.Instance.setGameType(1);
		}
		if (arcadeMode == true) {
			GlobalScript.Instance.setGameType(2);
		}
		if (freeMode == true) {
			GlobalScript.Instance.setGameType(3);
		}
		if (zenMode == true) {
			GlobalScript.Instance.setGameType(4);
		}
		if (relayMode == true) {
			GlobalScript.Instance.setGameType(5);
		}

		// Mode buttons load the stage only when the one-second slide to x = -6 completes.
		LeanTween.move (Camera.main.gameObject, new Vector2( -6f,  0f), 1f).setEase(LeanTweenType.easeInSine).setOnComplete (playGame);
	}

	void showMoreWindows() {
		MoreMenuScript moregui = FindObjectOfType <MoreMenuScript> ();
		moregui.showGUI = true;
		
	}

	void hideMoreWindows() {
		MoreMenuScript moregui = FindObjectOfType <MoreMenuScript> ();
		moregui.showGUI = false;
	}

	void playGame() {
		Application.LoadLevel("MainStage");
	}
}
