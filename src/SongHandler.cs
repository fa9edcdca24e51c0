/*
 * Holds song sheets as text assets, each with an enabled flag, and Start sets every flag to true.
 * Indices are zero-based everywhere except selectSong.
 */
using UnityEngine;

public class SongHandler : MonoBehaviour {
	public TextAsset[] songList;

	string[] songNames;
	bool[] songEnables;

	void Start () {

		songNames = new string[songList.Length];
		songEnables = new bool[songList.Length];
		for (int i = 0; i < songList.Length; i++) {
			songNames[i] = songList[i].name;
			songEnables [i] = true;
		}

	}

	public string[] selectSong(int value) {
		// Takes a one-based number, so song 1 reads songList[0]. The sheet is split on underscores
		// into note tokens.
		return songList[value - 1].text.Split('_');
	}

	public string[] getSongNames() {
		return songNames;
	}

	public string getSongNameNum(int value) {
		return songNames[value];
	}
	public bool[] getSongEnables() {
		return songEnables;
	}

	public bool getSongEnableNum(int value) {
		return songEnables[value];
	}

	public void setSongEnables(int num, bool value) {
		songEnables[num] = value;
	}

}
