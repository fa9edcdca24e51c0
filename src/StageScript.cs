/*
 * Runs one round of play. Start places the camera, a start tile and three rows of four tiles, then
 * draws a song. Each addScore call plays the song's next note and counts the hit. Update behaves
 * differently by mode: classic counts the clock up, zen and relay count a custom timer down and
 * end at zero, and arcade scrolls the tile container down at a slowly rising speed, adding a row
 * at each tile-height step. generateTopRowOfTile places a new row above the highest tile; in
 * classic, once more than 60 rows exist, it places the finish tile instead.
 */
using UnityEngine;

public class StageScript : MonoBehaviour {

	public float score;
	public int rowGenerated;

	public Transform buttonWhite;
	public Transform buttonBlack;

	public Transform buttonStart;
	public int beforeEnd = 1;
	public Transform buttonEnd;
	public Transform buttonWrong;

	private float speed = 0.12f;

	public int gameType;
	public bool startGame;

	public float timer;
	private float timerCustom;

	TextMesh scoreUI;
	public Transform tombolContainer;

	string[] song;
	public bool isLostLevel;

	float tileSize;

	public GameObject Song1;
	public GameObject Song2;
	public GameObject Song3;
	public GameObject Song4;
	public GameObject Song5;
	public GameObject Song6;

	/// <summary>
	/// These are static, so other code can reach the song sources by class name. Start refills them
	/// from Song1 to Song6 each time a stage loads.
	/// </summary>
	public static AudioSource GetSong1;
	public static AudioSource GetSong2;
	public static AudioSource GetSong3;
	public static AudioSource GetSong4;
	public static AudioSource GetSong5;
	public static AudioSource GetSong6;

	public GameObject MoreGamesButton;
	int cursorSound;
	string soundPlayed;

	TilePressedScript[] tiles;

	bool haveGeneratedTiles;

	void Start () {
		GetSong1 = Song1.GetComponent<AudioSource> ();
		GetSong2 = Song2.GetComponent<AudioSource> ();
		GetSong3 = Song3.GetComponent<AudioSource> ();
		GetSong4 = Song4.GetComponent<AudioSource> ();
		GetSong5 = Song5.GetComponent<AudioSource> ();
		GetSong6 = Song6.GetComponent<AudioSource> ();

		Camera.main.aspect = 0.6f;
		// The camera starts ten units below and slides up to the origin over half a second.
		Camera.main.transform.position = new Vector3(0f, -10f, -10f);

		LeanTween.move (Camera.main.gameObject, new Vector2( 0f,  0f), 0.5f).setEase(LeanTweenType.easeInSine);

		score = 0;
		timer = 0;
		// Zen counts down from 30 seconds and relay from 10. Update uses timerCustom only in those
		// two modes.
		timerCustom = 30f;
		rowGenerated = 0;
		gameType = GlobalScript.Instance.getGameType();
		tileSize = 2.5f;

		scoreUI = Instantiate (GlobalScript.Instance.textUI);
		scoreUI.transform.position = new Vector3 (0, 4.2f, -3);
		scoreUI.text = "0";

		if (gameType == 4) {
			scoreUI.text = timerCustom.ToString () + "''";
		}
		if (gameType == 5)
		{
			timerCustom = 10f;
			scoreUI.text = timerCustom.ToString() + "''";
		}

		generateStartTile ();

		// Rows land at y = -1.25, 1.25 and 3.75, one tile size (2.5) apart, above the start tile
		// at -3.73.
		for (int i = 1; i < 4; i++) {
			generateRowOfTile (-3.75f + ((i) * tileSize));
		}

        setFirstSong();
	}

	void setFirstSong() {
		// Only the first three flags are checked here. If all three are off, setRandomSong draws
		// from the whole list.
		if (FindObjectOfType <SongHandler> ().getSongEnableNum(0) == false && FindObjectOfType <SongHandler> ().getSongEnableNum(1) == false && FindObjectOfType <SongHandler> ().getSongEnableNum(2) == false) {
			setRandomSong ();
		} else {
			// Random.value * 3 rounds to 0 to 3, giving songs 1 to 4, with songs 1 and 4 at half
			// weight. For example, 0.6 * 3 = 1.8 rounds to 2.
			int randomSong = (1 + Mathf.RoundToInt (Random.value * 3));
			print ("random song get= " + randomSong);
			if (FindObjectOfType <SongHandler> ().getSongEnableNum (randomSong-1) == false) {
				Debug.LogWarning ("song " + randomSong + " disabled, setting another random song");
				setRandomSong ();
			} else {
				print ("song enable, applying song number " + randomSong);
				song = FindObjectOfType <SongHandler> ().selectSong (randomSong);
			}
		}
	}

	/// <summary>
	/// Retries recursively until it draws an enabled song; with every song off it keeps the one
	/// drawn. The range is 1 to songList.Length, with both ends at half weight.
	/// </summary>
	void setRandomSong() {
		print ("setting random song");
		// songs is the largest zero-based index. With six songs, Random.value * 5 rounds to 0 to
		// 5, and adding 1 gives 1 to 6.
		int songs = FindObjectOfType <SongHandler> ().songList.Length - 1;
		int randomSong = (1 + Mathf.RoundToInt (Random.value * songs));
		print ("random song get= " + randomSong);
		if (FindObjectOfType <SongHandler> ().getSongEnableNum (randomSong-1) == false && System.Array.IndexOf (FindObjectOfType <SongHandler> ().getSongEnables (), true) >= 0) {
			Debug.LogWarning ("song " + randomSong + " disabled, setting another random song");
			setRandomSong ();
		} else {
			print ("song enable, applying song number " + randomSong);
			song = FindObjectOfType <SongHandler> ().selectSong (randomSong);
		}

	}


    public void addScore()
    {
		// cursorSound walks the note tokens but stops before the last one. With tokens a_b_c, hits
		// play a, then b, then b again as a new song is drawn and the cursor resets to 0. The next
		// hit plays the new song's first token.
		if (cursorSound + 1 < song.Length) {
			soundPlayed = song [cursorSound];
			cursorSound++;

		} else {
			setRandomSong (); // get new song;
			cursorSound = 0;
		}
		SoundEffectsHelper.Instance.MakePianoSound (soundPlayed);
        score++;
        // Only arcade and free modes show the hit count. Classic shows its clock instead, and zen
        // and relay their countdown.
        if (gameType == 2 || gameType == 3)
        {
            scoreUI.text = score.ToString();
        }
    }

	 void generateStartTile() {		
		Transform tombolMulai = Instantiate (buttonStart);
		tombolMulai.transform.parent = tombolContainer.transform;
		tombolMulai.position = new Vector2 (0f, 0f - 3.73f);
	}

    /// <summary>
    /// One of the four columns, chosen at random, becomes the black tile, placed at z = -1 in front
    /// of the white ones. Columns sit at x = -2.25, -0.75, 0.75 and 2.25, and tileID records the
    /// column index.
    /// </summary>
    public void generateRowOfTile(float posY)
    {
        int totalTiles = 4;
        int randomTiles = Mathf.FloorToInt(Random.value * totalTiles);

        Transform buttonInstance;
        for (int x = 0; x < totalTiles; x++){
			float posZ = 0;
            if (randomTiles == x)
            {
                buttonInstance = buttonBlack;
				posZ = -1f;
            }else{
                buttonInstance = buttonWhite;
            }
            
            // generate the button
            buttonInstance = Instantiate(buttonInstance);
            buttonInstance.transform.parent = tombolContainer.transform;
            buttonInstance.position = new Vector3(-2.25f + (x * 1.5f), posY, posZ);
            buttonInstance.GetComponent<TilePressedScript>().tileID = x;
        }
        // Counts every row this method makes, including the three from Start. Classic mode
        // compares this count with 60.
        rowGenerated++;
    }

	private void generateEndTile()
	{		
		Transform endTile = Instantiate (buttonEnd);
		endTile.transform.parent = tombolContainer.transform;
		// The finish tile goes at a fixed y of 6.25, regardless of where the highest row is.
		endTile.position = new Vector2 (0f, 6.25f);
	}

    public void generateTopRowOfTile()
    {
        // if classical mode then make the end point
		if (gameType == 1 && rowGenerated > 60) // this is in classical mode, after generating 60 tiles, time to generate the finish line
        {
            generateEndTile();
        }
        else
        {
            // generate normal row of tile
            float maxTilePosY = -6f;

            tiles = FindObjectsOfType<TilePressedScript>();
            foreach (TilePressedScript g in tiles)
            {
                if (g != null)
                {
                    if (g.transform.position.y > maxTilePosY)
                    {
                        maxTilePosY = g.transform.position.y;
                    }
                }
            }
            generateRowOfTile(maxTilePosY + tileSize);
        }
    }

    public void stopGame() {
        startGame = false;
        // Destroy(g) removes only the TilePressedScript component; the tile GameObjects stay in
        // the scene.
        tiles = FindObjectsOfType<TilePressedScript>();
        foreach (TilePressedScript g in tiles) {
            if(g != null)
            {
                Destroy(g);
            }
        }
    }

	public void addTimerCustom(float value) {
		// Positive values extend the zen or relay countdown and negative values shorten it. Update
		// clamps it to 0 when it runs out.
		timerCustom += value;
	}

	// Update is called once per frame
	void Update () {
		if (gameType == 1 && startGame == true)
        {
            timer += Time.deltaTime;
            // Shown rounded to two decimals and followed by ''.
            scoreUI.text = System.Math.Round(timer, 2).ToString() + "''";
        }

		if (gameType == 4 || gameType == 5)
        {
			if (startGame == true) {
				timerCustom -= Time.deltaTime;
				// At zero the game stops and the game-over prefab is spawned. stopGame sets
				// startGame to false, so this runs once per expiry.
				if (timerCustom <= 0) {
					timerCustom = 0;
					stopGame ();

					Instantiate (GlobalScript.Instance.gameOverInterfacePrefab);
				}
				scoreUI.text = System.Math.Round (timerCustom, 2).ToString () + "''";
			}
        }

        if (gameType == 2 && startGame == true)
        {
            // endless mode, generate more rows while playing
            if (Mathf.Floor(tombolContainer.position.y % tileSize) >= -1f)
            {
                if (haveGeneratedTiles == false)
                {
                    generateTopRowOfTile();
                    haveGeneratedTiles = true;
                }
            }
            else
            {
                haveGeneratedTiles = false;
            }
            
            // Speed grows per frame, not per second. At 60 frames a second, each second adds about
            // 0.0018 units to the distance moved per frame.
            speed += 0.00003f;
            tombolContainer.position += (Vector3.up * -1f * speed);

        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape returns to the Menu scene in every mode.
            Application.LoadLevel("Menu");
        }
    }

    
}
