/*
 * Runs the example's scenes through Program.Run commands and direct Player calls, then checks the
 * scene name, live objects, printed output, toggles and stored records. Each test first calls
 * Start, or ToMenu, which calls it: this routes console output into the test's own writer, clears
 * the static player and its preferences, registers the scenes again and builds the splash. Later
 * timing is counted in frames: "wait S" runs S × 60 frames rounded, and every tap adds one frame.
 * The helpers find tiles and counters by their world position, so they depend on the board layout
 * built in Scenes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The player's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Runs the jobs through the scenes that example/ builds, each test from a fresh player.
/// </summary>
public class GameTests {
	/// <summary>
	/// Collects everything written through Debug.Log and Console. Assertions search it for lines
	/// such as "play clip ..." and "open URL ...".
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	string Output => output.ToString ();

	/// <summary>
	/// SetOut comes first so that the first scene's load message lands in this test's output. Reset
	/// clears the scene list, so Register must run after it.
	/// </summary>
	void Start () {
		Console.SetOut (output);
		Player.Reset ();
		Scenes.Register ();
		Application.LoadLevel (0);
		Player.Frame ();
	}

	static void Run (params string[] lines) {
		foreach (string line in lines) {
			Program.Run (line);
		}
	}

	void ToMenu () {
		Start ();
		// 2.1 s is 126 frames, past the splash's 2 s duration, so the Menu scene is loaded by the
		// end.
		Run ("wait 2.1");
	}

	// Types 1 to 5 are Classic (y 3) to Relay (y -1) in the menu.
	static void ToStage (int gameType) {
		// Menu items for types 1 to 5 sit at y 3 down to -1, so y is 4 - gameType. The 1.7 s wait
		// covers the camera slide and the stage load, which another test sees happen between 0.9 s
		// and 1.1 s.
		Run ("tap 0 " + (4 - gameType), "wait 1.7");
	}

	// More slides the panel in, or out when it is shown.
	static void ToggleMore () {
		Run ("tap 0 -2.5", "wait 0.6");
	}

	static StageScript Stage () {
		return Object.FindObjectOfType<StageScript> ();
	}

	static TilePressedScript[] Tiles () {
		return Object.FindObjectsOfType<TilePressedScript> ();
	}

	// The lowest dark tile that a tap has not yet shifted down out of reach.
	static TilePressedScript NextDark () {
		// Gives null when no dark tile is left above -2.5.
		return Tiles ().Where (t => !t.isWhite && !t.isEnd && t.transform.position.y > -2.5f).OrderBy (t => t.transform.position.y).FirstOrDefault ();
	}

	static void Tap (TilePressedScript tile) {
		// The tile's Vector3 position becomes a Vector2 without z, and Player.Tap runs exactly one
		// frame.
		Player.Tap (tile.transform.position);
	}

	static void TapDarks (int count, string wait) {
		for (int i = 0; i < count; i++) {
			Tap (NextDark ());
			Run (wait);
		}
	}

	// The score or timer text above the board.
	static string Counter () {
		// Matches y 4.2 exactly. First throws if no text stands at that height.
		return Object.FindObjectsOfType<TextMesh> ().First (t => t.transform.position.y == 4.2f).text;
	}

	static bool Over () {
		return Object.FindObjectOfType<GameEndScript> () != null;
	}

	static Vector3 Camera () {
		return UnityEngine.Camera.main.transform.position;
	}

	[Fact]
	public void SplashOpensTheSponsorOnATapAndTheMenuAfterTwoSeconds () {
		Start ();
		// 1.9 s is still short of the 2 s splash, so the scene must still be Splash. The next 0.2
		// s crosses the limit.
		Run ("tap 0 0", "wait 1.9");
		Assert.Equal ("Splash", Player.scene);
		Assert.Contains ("open URL https://example.com/sponsor", Output);
		Run ("wait 0.2");
		Assert.Equal ("Menu", Player.scene);
	}

	[Fact]
	public void PushStartsWithTheAppIdAndAHandlerOnlyWhenOneIsSet () {
		// Scenes.Splash reads the variable while building, so it must be set before Start. It is
		// cleared again here so that later tests run without it.
		Environment.SetEnvironmentVariable ("ONESIGNAL_APP_ID", "test-app");
		Start ();
		Run ("wait 0.1");
		Assert.Contains ("OneSignal notifications started for app test-app, opened handler HandleNotificationOpened", Output);
		Environment.SetEnvironmentVariable ("ONESIGNAL_APP_ID", null);
		output.GetStringBuilder ().Clear ();
		Start ();
		Run ("wait 0.1");
		Assert.DoesNotContain ("OneSignal", Output);
	}

	[Fact]
	public void EachModeSetsItsGameTypeAndLoadsTheStageAfterTheSlide () {
		for (int gameType = 1; gameType <= 5; gameType++) {
			ToMenu ();
			Run ("tap 0 " + (4 - gameType), "wait 0.9");
			Assert.Equal ("Menu", Player.scene);
			// Partway through the slide, at 0.9 s, the camera's x lies between its start and end.
			Assert.InRange (Camera ().x, -6f, -3f);
			Run ("wait 0.2");
			Assert.Equal ("MainStage", Player.scene);
			Assert.Equal (gameType, Stage ().gameType);
		}
		Assert.Equal ("10''", Counter ());
	}

	[Fact]
	public void APickedSongPlaysFromTheFirstDarkTapAndStopsAtGameOver () {
		ToMenu ();
		// Per Scenes.Item, x = -3.5 + 3 for song3, so this taps the third song entry.
		Run ("tap -0.5 -4", "wait 1.7");
		Assert.Equal ("song3", PlayerPrefs.GetString ("SongSelection"));
		Tap (NextDark ());
		Assert.True (StageScript.GetSong3.isPlaying);
		Assert.False (StageScript.GetSong1.isPlaying);
		Run ("wait 0.3");
		Tap (Tiles ().First (t => t.isWhite && !t.isNeutral));
		Assert.False (StageScript.GetSong3.isPlaying);
	}

	[Fact]
	public void MoreShowsThePanelOnceTheCameraIsDownAndHidesItAtOnce () {
		ToMenu ();
		Run ("tap 0 -2.5", "wait 0.3");
		Assert.InRange (Camera ().y, -9.9f, -1f);
		Assert.Empty (Player.toggles);
		Run ("wait 0.3");
		Assert.Equal (-10f, Camera ().y);
		Assert.Equal (7, Player.toggles.Count);
		Assert.Equal ("Tile Pressed Animation", Player.toggles.Last ().label);
		Run ("tap 0 -2.5");
		Assert.Empty (Player.toggles);
		Run ("wait 0.6");
		Assert.Equal (0f, Camera ().y);
		string[] texts = Object.FindObjectsOfType<TextMesh> ().Select (t => t.text + t.transform.position).ToArray ();
		Assert.Equal (new [] { "Song List(-1.20, -5.75, -1.00)", "Options(-1.20, -10.80, -1.00)" }, texts);
	}

	[Fact]
	public void SongsToggledOffAreNeverDrawnAndTheAnimationToggleStopsTheShrink () {
		ToMenu ();
		ToggleMore ();
		// Clicks are screen pixels checked against each toggle's rect during OnGUI, and a click
		// flips only the toggle whose rect holds it.
		Run ("click 40 140", "click 40 180", "click 40 220", "click 40 260", "click 40 300", "click 40 665");
		Assert.Equal ("off off off off off on off", string.Join (" ", Player.toggles.Select (t => t.value ? "on" : "off")));
		ToggleMore ();
		ToStage (3);
		Assert.Contains ("applying song number 6", Output);
		Assert.DoesNotMatch ("applying song number [1-5]", Output);
		TilePressedScript dark = NextDark ();
		Tap (dark);
		Run ("wait 0.05");
		// A localScale.x still at 1 after the tap shows the pressed tile did not shrink.
		Assert.Equal (1f, dark.transform.localScale.x);
		// With the sixth song off too, a round still starts on one of them.
		Run ("key Escape");
		ToggleMore ();
		Run ("click 40 340");
		ToggleMore ();
		ToStage (3);
		Assert.NotNull (NextDark ());
	}

	[Fact]
	public void EscapeQuitsFromTheMenuAndLeavesTheStageForTheMenu () {
		ToMenu ();
		ToStage (5);
		Run ("key Escape");
		Assert.Equal ("Menu", Player.scene);
		Assert.Equal (5, GlobalScript.Instance.getGameType ());
		Assert.False (Player.quit);
		Run ("key Escape");
		Assert.True (Player.quit);
		Assert.Contains ("Quit####", Output);
	}

	[Fact]
	public void PlayLaysRowsAndADarkTapScoresOncePlaysTheNextNoteShiftsAndAddsARow () {
		ToMenu ();
		// Only the sixth song, TwinkleTwinkle (1_1_5_5_...), is left to draw.
		for (int i = 0; i < 5; i++) {
			Object.FindObjectOfType<SongHandler> ().setSongEnables (i, false);
		}
		ToStage (3);
		// The start tile sits at the bottom row, 2.48 below the first dealt row at -1.25.
		Assert.Equal (-3.73f, Tiles ().Single (t => t.isNeutral).transform.position.y);
		foreach (float y in new [] { -1.25f, 1.25f, 3.75f }) {
			TilePressedScript[] row = Tiles ().Where (t => t.transform.position.y == y).ToArray ();
			Assert.Equal (new [] { -2.25f, -0.75f, 0.75f, 2.25f }, row.Select (t => t.transform.position.x));
			Assert.Single (row, t => !t.isWhite);
		}
		TilePressedScript first = NextDark ();
		Tap (first);
		// Tapping the same tile a second time must not score again.
		Tap (first);
		Assert.Equal (1, Stage ().score);
		Run ("wait 0.2");
		// After 0.2 s the tile has moved one row down: from -1.25 to -3.75, a 2.5 step, checked to
		// three decimals.
		Assert.Equal (-3.75f, first.transform.position.y, 3);
		Assert.Equal (4, Stage ().rowGenerated);
		Assert.Equal (4, Tiles ().Count (t => System.Math.Abs (t.transform.position.y - 3.75f) < 0.01f));
		TapDarks (2, "wait 0.2");
		// Substring(20) drops "play clip " (10 characters) and the first 10 characters of the clip
		// name, leaving the note.
		Assert.Equal ("1 1 5", string.Join (" ", Output.Split ('\n').Where (l => l.StartsWith ("play clip ")).Select (l => l.Substring (20).Trim ())));
		TilePressedScript white = Tiles ().First (t => t.isWhite && t.transform.position.y == -1.25f);
		Tap (white);
		Assert.Contains ("play clip ErrorSound", Output);
		// The wrong marker is cloned at exactly the position of the white tile that was tapped.
		Assert.Equal (white.transform.position, Object.FindObjectsOfType<BoxCollider2D> ().Single (b => b.name == "Wrong(Clone)").transform.position);
		Run ("wait 0.1");
		Assert.True (Over ());
	}

	[Fact]
	public void ClassicTimesFromTheFirstTapIgnoresUpperTilesAndFinishesAfterSixtyRows () {
		ToMenu ();
		ToStage (1);
		// A dark tile above the bottom row must be ignored, so neither the score nor the timer
		// starts.
		Tap (Tiles ().First (t => !t.isWhite && t.transform.position.y > 0));
		Run ("wait 0.5");
		Assert.Equal (0, Stage ().score);
		Assert.Equal (0, Stage ().timer);
		// Each pass takes 13 frames, one tap frame and 12 waiting frames, so about 0.217 s. The
		// 80-pass cap ends the loop even if the game never finishes.
		for (int i = 0; i < 80 && !Over (); i++) {
			if (NextDark () != null) {
				Tap (NextDark ());
			}
			Run ("wait 0.2");
		}
		Assert.Equal (61, Stage ().score);
		Assert.Single (Output.Split ('\n'), l => l == "play clip ComboSound7");
		Assert.Single (Object.FindObjectsOfType<GameEndScript> ());
		Assert.DoesNotContain ("ErrorSound", Output);
		float best = GlobalScript.Instance.getBestTime ();
		// Sixty passes of 13 frames take 13 s, which keeps the best time above the 12 s lower
		// bound.
		Assert.InRange (best, 12f, Stage ().timer);
		Assert.Contains (Object.FindObjectsOfType<TextMesh> (), t => t.text == "Best " + System.Math.Round (best, 2) + "''");
	}

	[Fact]
	public void ArcadeScrollsFasterAddsRowsAndEndsWhenADarkTilePassesTheBottom () {
		ToMenu ();
		ToStage (2);
		Transform container = Stage ().tombolContainer;
		Run ("wait 0.3");
		Assert.Equal (0f, container.position.y);
		Tap (NextDark ());
		// The single tap frame alone has moved the container between 0.1 and 0.2 down.
		Assert.InRange (container.position.y, -0.2f, -0.1f);
		float start = container.position.y;
		Run ("wait 0.4");
		float middle = container.position.y;
		Run ("wait 0.4");
		// A larger drop in the second 0.4 s than in the first shows the scroll speeding up.
		Assert.True (middle - container.position.y > start - middle);
		Assert.True (Stage ().rowGenerated > 4);
		Assert.False (Over ());
		Run ("wait 1");
		Assert.True (Over ());
		Assert.Contains ("play clip ErrorSound", Output);
	}

	[Fact]
	public void FreeShiftsAndCountsEveryDarkTapWithNoTimer () {
		ToMenu ();
		ToStage (3);
		TapDarks (3, "wait 0.2");
		Assert.Equal (-7.5f, Stage ().tombolContainer.position.y, 3);
		Assert.Equal ("3", Counter ());
		Assert.Equal (0, Stage ().timer);
	}

	[Fact]
	public void ZenCountsDownThirtySecondsFromTheFirstTap () {
		ToMenu ();
		ToStage (4);
		Run ("wait 1");
		Assert.Equal ("30''", Counter ());
		// One tap frame plus 29.8 s is still under 30 s. The next 0.3 s goes past it.
		TapDarks (1, "wait 29.8");
		Assert.False (Over ());
		Run ("wait 0.3");
		Assert.Equal ("0''", Counter ());
		Assert.True (Over ());
	}

	[Fact]
	public void RelayCountsDownTenSecondsAndAddsTenAtTheFiftiethTap () {
		ToMenu ();
		ToStage (5);
		Assert.Equal ("10''", Counter ());
		// Forty-nine taps of 11 frames each take 539 frames, about 8.98 s, which leaves roughly 1
		// s of the 10.
		TapDarks (49, "wait 0.15");
		Assert.InRange (float.Parse (Counter ().TrimEnd ('\'')), 0.1f, 3f);
		TapDarks (1, "wait 0.15");
		Assert.InRange (float.Parse (Counter ().TrimEnd ('\'')), 10f, 13f);
		Run ("wait 10");
		Assert.False (Over ());
		Run ("wait 3");
		Assert.True (Over ());
	}

	[Fact]
	public void GameOverStopsTheRoundAndKeepsOnlyABetterHighScore () {
		ToMenu ();
		ToStage (2);
		// Two taps on the same white tile must still give only one panel.
		TapDarks (1, "wait 0.02");
		TilePressedScript white = Tiles ().First (t => t.isWhite && !t.isNeutral);
		Tap (white);
		Tap (white);
		Run ("wait 0.1");
		Assert.Single (Object.FindObjectsOfType<GameEndScript> ());
		Transform panel = Object.FindObjectOfType<GameEndScript> ().transform;
		// A new high score removes the panel's bgRed. The second round at 1131 scores 0, beats
		// nothing and keeps it.
		Assert.Null (panel.Find ("bgRed"));
		Assert.Equal (1, GlobalScript.Instance.getHighScore ());
		Assert.Empty (Tiles ());
		float stopped = Stage ().tombolContainer.position.y;
		Run ("wait 0.5");
		Assert.Equal (stopped, Stage ().tombolContainer.position.y);
		Assert.Contains (Object.FindObjectsOfType<TextMesh> (), t => t.text == "Best 1");
		Run ("key Escape");
		ToStage (2);
		Tap (Tiles ().First (t => t.isWhite && !t.isNeutral));
		Run ("wait 0.1");
		Assert.NotNull (Object.FindObjectOfType<GameEndScript> ().transform.Find ("bgRed"));
		Assert.Equal (1, GlobalScript.Instance.getHighScore ());
	}

	[Fact]
	public void RecordsKeepAHighScorePerTypeABestTimeThatOnlyGoesDownANameAndAScore () {
		ToMenu ();
		GlobalScript records = GlobalScript.Instance;
		// setHighScore removes the panel's bgRed, so a panel must stand in the scene.
		Object.Instantiate (records.gameOverInterfacePrefab);
		for (int gameType = 1; gameType <= 5; gameType++) {
			records.setGameType (gameType);
			records.setHighScore (gameType * 10);
		}
		for (int gameType = 1; gameType <= 5; gameType++) {
			records.setGameType (gameType);
			// Type 1 keeps a best time instead, so its high score stays at 0.
			Assert.Equal (gameType == 1 ? 0 : gameType * 10, records.getHighScore ());
		}
		Assert.Equal (60, records.getBestTime ());
		records.setTimer (45.3f);
		records.setTimer (50f);
		records.setTimer (0f);
		records.setBestTime (-1f);
		// Only 45.3 lowers the record: 50 is higher, and a timer of 0 and a best time of -1 both
		// leave it as it was.
		Assert.Equal (45.3f, records.getBestTime ());
		Assert.Equal ("PlayerName", records.getUsername ());
		records.setUsername ("Ada");
		Assert.Equal ("Ada", records.getUsername ());
		records.addScore (2);
		records.addScore (3);
		Assert.Equal (5, records.getScore ());
		// Another GlobalScript waking, as at a new launch, keeps the records.
		Object.Instantiate (records);
		Assert.Equal (45.3f, GlobalScript.Instance.getBestTime ());
		Assert.Equal ("Ada", GlobalScript.Instance.getUsername ());
	}
}
