using System;
using System.IO;
using UnityEngine;
using Xunit;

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
}
