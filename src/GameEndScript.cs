using UnityEngine;

/// <summary>
/// Game-over panel that the stage instantiates: stops the round, keeps a new high score in game
/// types 2 to 5 and shows the mode's record.
/// </summary>
public class GameEndScript : MonoBehaviour {

	void Start () {
		StageScript theStage = FindObjectOfType <StageScript> ();
		theStage.stopGame ();

		// Type 1 keeps a best time (stored by the end tile); the other types keep a high score.
		string record = System.Math.Round (GlobalScript.Instance.getBestTime (), 2) + "''";
		if (GlobalScript.Instance.getGameType () != 1) {
			if (theStage.score > GlobalScript.Instance.getHighScore ()) {
				GlobalScript.Instance.setHighScore (theStage.score);
			}
			record = GlobalScript.Instance.getHighScore ().ToString ();
		}
		GlobalScript.Instance.createTextMesh ("Best " + record, new Vector3 (0f, 1f, -6f), 150);
	}
}
