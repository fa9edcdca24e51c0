/*
 * Draws the song and options panel with immediate-mode GUI while showGUI is true. Start places two
 * world-space heading labels. Each OnGUI pass draws one toggle per SongHandler song, writing the
 * result straight back into SongHandler, plus a toggle for GlobalScript's tileAnimation.
 */
using UnityEngine;

public class MoreMenuScript : MonoBehaviour {

	public bool showGUI;

	public GUISkin testGUIskin;
	SongHandler song;

	void Start () {
		GlobalScript.Instance.createTextMesh ("Song List", new Vector3 (-1.2f, -5.75f, -1f));
		GlobalScript.Instance.createTextMesh ("Options", new Vector3 (-1.2f, -10.8f, -1f));

		song = FindObjectOfType <SongHandler> ();
	}

	void OnGUI() {
		if (showGUI) {
			for (int i = 0; i < song.songList.Length; i++) {
				// Font size and left padding are recomputed from the screen size on every pass, so
				// the toggles scale with resolution. Rows are spaced one twenty-fifth of the
				// screen height apart.
				testGUIskin.customStyles [0].fontSize = Screen.height / 40;
				testGUIskin.customStyles [0].padding.left = Screen.width / 10;
				song.setSongEnables(i, GUI.Toggle (new Rect (30, 2.5f * Screen.height / 20 + ((Screen.height / 25) * i), Screen.width / 18, Screen.height / 28f), song.getSongEnableNum(i),song.getSongNameNum(i), testGUIskin.customStyles [0]));
			}
			GlobalScript.Instance.tileAnimation = GUI.Toggle (new Rect (30, 6.5f * Screen.height / 10, Screen.width / 18, Screen.height / 28f), GlobalScript.Instance.tileAnimation, "Tile Pressed Animation", testGUIskin.customStyles [0]);

		}
	}
	
}
