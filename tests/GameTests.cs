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
	readonly StringWriter output = new StringWriter ();

	string Output => output.ToString ();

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
		Run ("wait 2.1");
	}

	// Types 1 to 5 are Classic (y 3) to Relay (y -1) in the menu.
	static void ToStage (int gameType) {
		Run ("tap 0 " + (4 - gameType), "wait 1.7");
	}

	static void OpenMore () {
		Run ("tap 0 -2.5", "wait 0.6");
	}

	static Vector3 Camera () {
		return UnityEngine.Camera.main.transform.position;
	}

	[Fact]
	public void SplashOpensTheSponsorOnATapAndTheMenuAfterTwoSeconds () {
		Start ();
		Run ("tap 0 0", "wait 1.9");
		Assert.Equal ("Splash", Player.scene);
		Assert.Contains ("open URL https://example.com/sponsor", Output);
		Run ("wait 0.2");
		Assert.Equal ("Menu", Player.scene);
	}

	[Fact]
	public void PushStartsWithTheAppIdAndAHandlerOnlyWhenOneIsSet () {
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
			Assert.InRange (Camera ().x, -6f, -3f);
			Run ("wait 0.2");
			Assert.Equal ("MainStage", Player.scene);
			Assert.Equal (gameType, Object.FindObjectOfType<StageScript> ().gameType);
		}
		Assert.Equal ("10''", Object.FindObjectsOfType<TextMesh> ().Last ().text);
	}

	[Fact]
	public void APickedSongPlaysFromTheFirstDarkTapAndStopsAtGameOver () {
		ToMenu ();
		Run ("tap -0.5 -4", "wait 1.7");
		Assert.Equal ("song3", PlayerPrefs.GetString ("SongSelection"));
		Run ("tap 0 -3.73");
		Assert.True (StageScript.GetSong3.isPlaying);
		Assert.False (StageScript.GetSong1.isPlaying);
		Run ("wait 0.3");
		TilePressedScript white = Object.FindObjectsOfType<TilePressedScript> ().First (t => t.isWhite);
		Player.Tap (white.transform.position);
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
		OpenMore ();
		Run ("click 40 140", "click 40 180", "click 40 220", "click 40 260", "click 40 300", "click 40 665");
		Assert.Equal ("off off off off off on off", string.Join (" ", Player.toggles.Select (t => t.value ? "on" : "off")));
		Run ("tap 0 -2.5", "wait 0.6");
		ToStage (3);
		Assert.Contains ("applying song number 6", Output);
		Assert.DoesNotMatch ("applying song number [1-5]", Output);
		TilePressedScript start = Object.FindObjectOfType<TilePressedScript> ();
		Run ("tap 0 -3.73", "wait 0.05");
		Assert.Equal (1f, start.transform.localScale.x);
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
}
