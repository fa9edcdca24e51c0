using UnityEngine;

public class TilePressedScript : MonoBehaviour {
	public int tileID;
	public bool isWhite;
	public bool isNeutral;
	public bool isEnd;

	//local var
	private bool pressed;

	//local vars
	private Transform cont;
	private StageScript theStage;
	private Transform tombolWrong;
	private Animator anim;
	string SelectedSong;
	
	private static bool WaitButton=false;


	// Use this for initialization
	void Start()
	{
		SelectedSong = PlayerPrefs.GetString("SongSelection");
		//get the container
		cont=transform.parent;

		//get the stage
		theStage=FindObjectOfType<StageScript>();
		tombolWrong=theStage.buttonWrong;

		//get the animation
		if(!isWhite)
			anim=GetComponent<Animator>();

		//if this isEnd tile
		if(isEnd)
		{
			

			//if the score is above 60, move the container down
			if(theStage.score>60)
			{
				//store the value of the timer
				GlobalScript.Instance.setTimer(theStage.timer);

				//move the button down
				LeanTween.move(cont.gameObject,new Vector2(cont.position.x,cont.position.y-2.5f),0.15f).setEase(LeanTweenType.easeOutSine);

				theStage.generateTopRowOfTile();
			}
		}
	}

	void OnMouseDown()
	{
		//if neutral, just return
		if(isNeutral)
		{
			return;
		}

		if(pressed)
			return;

		// In game type 1 only taps below the screen's vertical centre count; upper tiles ignore
		// the tap without setting pressed.
		if (this.transform.position.y>0 && theStage.gameType==1)
			return ;

		//if this is white tile, game over, do game stuffs
		if(isWhite)
		{
			//reset timer just in case
			GlobalScript.Instance.setTimer(0);

			//store the game over position
			theStage.isLostLevel=true;
			GlobalScript.Instance.setGameOverPos(this.transform.position);

			ShowGameOver();			
		}
		else 
		{
			// The first dark tap starts the song stored under "SongSelection"; an unmatched name
			// starts no song but still begins the game.
			if (theStage.startGame==false)
			{
				if(SelectedSong=="song1")
				{
					Debug.Log ("Song 1: " + SelectedSong);
					StageScript.GetSong1.Play(); 
				}

				if (SelectedSong=="song2")
				{
					Debug.Log("Song 2: " + SelectedSong);
					StageScript.GetSong2.Play(); 
				}

				if (SelectedSong=="song3")
				{
					Debug.Log("Song 3: " + SelectedSong);
					StageScript.GetSong3.Play(); 
				}

				if (SelectedSong=="song4")
				{
					Debug.Log("Song 4: " + SelectedSong);
					StageScript.GetSong4.Play(); 
				}

				if (SelectedSong=="song5")
				{
					Debug.Log("Song 5: " + SelectedSong);
					StageScript.GetSong5.Play(); 
				}

				if (SelectedSong=="song6")
				{
					Debug.Log("Song 6: " + SelectedSong);
					StageScript.GetSong6.Play();
				}
				theStage.startGame=true;
			}

			//normal tile, do the animation
			if(GlobalScript.Instance.tileAnimation)
			{
				LeanTween.scale(gameObject,new Vector2(0.7f,0.7f),0.1f).setEase(LeanTweenType.easeOutSine).setOnComplete(bounceBack);
			}

			// Game type 2 is not in this list, so in that mode a tap scores without moving the
			// rows.
			if(theStage.gameType==1 || theStage.gameType==3 || theStage.gameType==4 || theStage.gameType==5)
			{
				LeanTween.move(cont.gameObject,new Vector2(cont.position.x,cont.position.y-2.5f),0.15f).setEase(LeanTweenType.easeOutSine);

				theStage.generateTopRowOfTile();
			}

			//add scores
			theStage.addScore();

			//add timer for endless
			if(theStage.gameType==5 && theStage.score%50==0)
			{
				theStage.addTimerCustom(10);
			}


			//animate
			if(anim!=null)
				anim.SetTrigger("Pressed");

			// Set after scoring so a second tap on the same tile returns early and cannot score or
			// shift the rows twice.
			pressed=true;

		}
	}

	void bounceBack()
	{
		LeanTween.scale(gameObject,new Vector2(1f,1f),0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(DeleteMe);
	}

	void DeleteMe()
	{
		// Both the tween callback and Update can reach this.
		if(gameObject!=null)
		{
			Destroy(gameObject);
		}
	}

	public void ShowGameOver()
	{
		// The round stops at once, so no tile can call this again before the panel starts.
		theStage.stopGame();

		// All six songs are stopped since any one of them may be playing.
		StageScript.GetSong1.Stop();
		StageScript.GetSong2.Stop();
		StageScript.GetSong3.Stop();
		StageScript.GetSong4.Stop();
		StageScript.GetSong5.Stop();
		StageScript.GetSong6.Stop();

		//show game over prefab
		Instantiate (GlobalScript.Instance.gameOverInterfacePrefab);
		
		//generate a red tile
		Transform redTile=Instantiate(tombolWrong);
		
		
		if(redTile!=null)
		{
			Debug.Log("####Red Init....");
			//set the parent of object
			redTile.transform.parent=theStage.tombolContainer.transform;
			
			//set the position
			redTile.position=GlobalScript.Instance.getGameOverPos();
		}
		
		SoundEffectsHelper.Instance.MakeErrorSound();
	}

	void Update()
	{
		//game over if an unpressed tile goes off screen
		if(!isWhite && !isEnd)
		{
			// Only dark, unpressed, non-end tiles trigger this; pressed tiles keep sinking and are
			// removed below -6 instead.
			if(transform.position.y<-5.5f && !pressed)
			{
				GlobalScript.Instance.setGameOverPos(this.transform.position);
				
				ShowGameOver();
				
				// Moves the container up by the tile's depth below -3.75, e.g. a tile at -5.6 lifts
				// it 1.85, bringing the missed tile back into view.
				LeanTween.move(cont.gameObject,new Vector2(cont.position.x,cont.position.y-transform.position.y-3.75f),0.2f).setEase(LeanTweenType.easeOutSine);
			}
		}
			
		if(isEnd)
		{
			//if it's past the certain point, the level is finished
			if(transform.position.y<-3f)
			{
				theStage.isLostLevel=false;
				theStage.stopGame();
				
				SoundEffectsHelper.Instance.MakePianoSound("7");
				
				//show game over prefab
				Instantiate (GlobalScript.Instance.gameOverInterfacePrefab);
				
			}
		}
		
		//destroy self
		if(transform.position.y<-6.0f)
			DeleteMe();
	}
}
