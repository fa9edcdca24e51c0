/*
 * Keeps game state that lasts across scenes in one singleton: the selected mode number, a running
 * score, a timer, and the best results for each mode, stored in PlayerPrefs. Awake publishes the
 * object through Instance, and Start keeps it alive across scene loads, so other scripts read and
 * change shared state through GlobalScript.Instance. High-score reads and writes choose a
 * PlayerPrefs key from the mode number. The best time uses its own key, which defaults to 60. The
 * class also spawns floating text labels from the textUI prefab and stores a game-over position
 * for other scripts.
 */
using UnityEngine;

public class GlobalScript : MonoBehaviour
{

	/// <summary>
	/// Set in Awake. A second copy logs an error but still overwrites this reference, so the newest
	/// instance wins.
	/// </summary>
	public static GlobalScript Instance;

	float score;
	float timer;
	string username;
	public GUIStyle styleNormalInterface;
	public GUIStyle styleToggleInterface;
	public GUIStyle styleSmallText;
	public Transform gameOverInterfacePrefab;
	public TextMesh textUI;
	public bool tileAnimation;
	public int ShowAdToken;

	public int ShowAdTurnDelay;
		
	Vector3 gameoverPos;

	/// <summary>
	/// Mode number as set by the menu buttons: 1 classic, 2 arcade, 3 free, 4 zen, 5 relay. The
	/// default of 1 is classic.
	/// </summary>
	int gameType = 1;

	void Awake() {

		if (Instance != null)
		{
			Debug.LogError("Multiple instances of GlobalScript!");
		}
		Instance = this;
    }

	void Start () {
		
		DontDestroyOnLoad (gameObject);
		tileAnimation = true;
        
    }

    public float getScore()
    {
        return score;
    }

    /// <summary>
    /// Modes 2 to 5 each read their own key, which is created with 0 on first read. Mode 1 and any
    /// other number return 0 without touching PlayerPrefs.
    /// </summary>
    public float getHighScore() {
        float result = 0;
        if (gameType == 2) { 
            if (!PlayerPrefs.HasKey("HighScoreArcade")) {
                PlayerPrefs.SetFloat("HighScoreArcade",0);
            }
            result = PlayerPrefs.GetFloat("HighScoreArcade");
        }
        else if (gameType == 3)
            {
                if (!PlayerPrefs.HasKey("HighScoreFree")){
                PlayerPrefs.SetFloat("HighScoreFree",0);
                }
            result = PlayerPrefs.GetFloat("HighScoreFree");
            }
        else if (gameType == 4)
            {
                if (!PlayerPrefs.HasKey("HighScoreZen"))
                {
                    PlayerPrefs.SetFloat("HighScoreZen", 0);
                }
            result = PlayerPrefs.GetFloat("HighScoreZen");
            }
        else if (gameType == 5)
            {
                if (!PlayerPrefs.HasKey("HighScoreRelay"))
                {
                    PlayerPrefs.SetFloat("HighScoreRelay", 0);
                }
            result = PlayerPrefs.GetFloat("HighScoreRelay");
            }
        return result;

    }

	/// <summary>
	/// Stores value for the current mode without comparing it to the stored best. For any mode
	/// other than 1 it then destroys the "bgRed" child of the GameEndScript object, so that object
	/// must exist in the scene when this is called.
	/// </summary>
	public void setHighScore(float value) {
		if (gameType == 2) {
            PlayerPrefs.SetFloat ("HighScoreArcade", value);
        } else if (gameType == 3) {
            PlayerPrefs.SetFloat ("HighScoreFree", value);
		} else if (gameType == 4) {
			PlayerPrefs.SetFloat ("HighScoreZen", value);
		} else if (gameType == 5)
        {
            PlayerPrefs.SetFloat("HighScoreRelay", value);
        }
        if (gameType != 1) {
			GameEndScript findgameEnd = FindObjectOfType <GameEndScript> ();
            Destroy (findgameEnd.transform.Find ("bgRed").gameObject);
        }
	}

	public void addScore(float value) {
		score += value;
	}

    public float getTimer()
    {
        return timer;
    }

	public void setTimer(float value) {
		timer = value;
		// The best time starts at 60, so a first finish under 60 is kept. For example, a timer of
		// 42.5 replaces 60, while 75 leaves 60 in place.
		if (getBestTime () > timer) {
			setBestTime (timer);
		}
	}

	public float getBestTime() {
		if (!PlayerPrefs.HasKey ("BestTime")) {
			PlayerPrefs.SetFloat ("BestTime", 60);
		}
		return PlayerPrefs.GetFloat ("BestTime");
	}

	public void setBestTime(float value) {
		// Zero or negative times are ignored, so a run whose timer stayed at 0 cannot become the
		// best time.
		if (value > 0) {
			PlayerPrefs.SetFloat ("BestTime", value);
		}
	}

	public void setUsername(string value) {
		PlayerPrefs.SetString ("PlayerName", value);
		username = value;
	}

	public string getUsername() {
		// A missing key is seeded with the placeholder text "PlayerName" before it is read back.
		if (!PlayerPrefs.HasKey ("PlayerName")) {
			PlayerPrefs.SetString ("PlayerName", "PlayerName");
		}
		username = PlayerPrefs.GetString ("PlayerName");
		return username;
	}

	public int getGameType() {
		return gameType;
	}

	public void setGameType(int value) {
		gameType = value;
	}

	/// <summary>
	/// Each call spawns a new copy of the textUI prefab, with a font size of 250 unless one is
	/// given. The caller gets no reference to the label.
	/// </summary>
	public void createTextMesh(string text, Vector3 pos, int fontsize = 250){

		TextMesh textInstance = Instantiate(textUI);
		textInstance.transform.position = pos;
		textInstance.fontSize = fontsize;
		textInstance.text = text;
    }

    public void setGameOverPos(Vector3 value) {
		gameoverPos = value;
	}

	public Vector3 getGameOverPos() {
		return gameoverPos;
	}
}
