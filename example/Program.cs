/*
 * Builds the game's three scenes from code and drives the player from console input. Register
 * hands each builder to the player in build order. Main asks for scene 0 and runs one frame so
 * that the player's end-of-frame load builds the Splash scene, then feeds each input line to Run.
 * Run turns a line into one frame with a tap, click or key press, or into a number of empty frames
 * (wait, show). Show prints what the player holds after that frame. The builders keep no state of
 * their own: they only create live objects, prefabs held out of the scene, and component fields
 * that the game scripts read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the Splash, Menu and MainStage scenes in code, as their scene files would hold them.
/// Art is left out: every object is a blank placeholder.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The order of these calls sets the build index: Splash 0, Menu 1, MainStage 2. LoadLevel(int)
	/// picks a scene by that index and LoadLevel(string) picks it by name.
	/// </summary>
	public static void Register () {
		Player.AddScene ("Splash", Splash);
		Player.AddScene ("Menu", Menu);
		Player.AddScene ("MainStage", MainStage);
	}

	static void MainCamera () {
		GameObject camera = new GameObject ("Main Camera");
		camera.AddComponent<Camera> ();
		camera.transform.position = new Vector3 (0f, 0f, -10f);
	}

	static void Splash () {
		MainCamera ();
		SplashScreenScript splash = new GameObject ("Splash").AddComponent<SplashScreenScript> ();
		splash.duration = 2f;
		splash.sponsorURL = "https://example.com/sponsor";

		GameObject global = new GameObject ("Global");
		GlobalScript globalScript = global.AddComponent<GlobalScript> ();
		// Player.Prefab objects are not added to the player's roots, so they stay out of Live and
		// FindObjectsOfType and get no Start or Update until something clones them.
		globalScript.textUI = Player.Prefab ("Text").AddComponent<TextMesh> ();
		GameObject gameOver = Player.Prefab ("GameOver");
		gameOver.AddComponent<GameEndScript> ();
		gameOver.transform.position = new Vector3 (0f, 0f, -5f);
		// Clone copies children, so every instantiated panel carries its own bgRed child.
		new GameObject ("bgRed").transform.parent = gameOver.transform;
		globalScript.gameOverInterfacePrefab = gameOver.transform;

		// The Songs folder must sit next to the built program, or GetFiles throws while the scene
		// is built. Sorting by path keeps songList in the same order on every run, because
		// GetFiles promises no order.
		string songs = Path.Combine (AppContext.BaseDirectory, "Songs");
		global.AddComponent<SongHandler> ().songList = Directory.GetFiles (songs, "*.txt").OrderBy (f => f)
			.Select (f => new TextAsset { name = Path.GetFileNameWithoutExtension (f), text = File.ReadAllText (f) }).ToArray ();

		// Each clip is an empty sound named after its field.
		SoundEffectsHelper sounds = global.AddComponent<SoundEffectsHelper> ();
		// Only public fields of type AudioClip are filled. The player prints "play clip " plus the
		// clip's name, so the output shows which field was played.
		foreach (var field in typeof (SoundEffectsHelper).GetFields ().Where (f => f.FieldType == typeof (AudioClip))) {
			field.SetValue (sounds, new AudioClip { name = field.Name });
		}

		// When the variable is unset, the id is an empty string rather than null.
		new GameObject ("OneSignal").AddComponent<OneSignalManager> ().APP_ID = Environment.GetEnvironmentVariable ("ONESIGNAL_APP_ID") ?? "";
	}

	/// <summary>
	/// Creates a live menu entry centred at (x, y), scaled by width across and 0.8 high, and
	/// returns its button script so that the caller can set one mode flag on it.
	/// </summary>
	static MenuButtonScript Item (string name, float x, float y, float width) {
		GameObject item = new GameObject (name);
		item.transform.position = new Vector3 (x, y, 0f);
		item.transform.localScale = new Vector3 (width, 0.8f, 1f);
		return item.AddComponent<MenuButtonScript> ();
	}

	static void Menu () {
		MainCamera ();
		GameObject menu = new GameObject ("Menu");
		menu.AddComponent<MenuScript> ();
		menu.AddComponent<MoreMenuScript> ().testGUIskin = new GUISkin { customStyles = new [] { new GUIStyle () } };

		Item ("Classic", 0f, 3f, 3f).classicMode = true;
		Item ("Arcade", 0f, 2f, 3f).arcadeMode = true;
		Item ("Free", 0f, 1f, 3f).freeMode = true;
		Item ("Zen", 0f, 0f, 3f).zenMode = true;
		Item ("Relay", 0f, -1f, 3f).relayMode = true;
		Item ("More", 0f, -2.5f, 3f).moreButton = true;
		for (int i = 1; i <= 6; i++) {
			// The x positions run from -2.5 to 2.5 in steps of 1. For example, i = 3 gives -3.5 +
			// 3 = -0.5, so "tap -0.5 -4" reaches the entry tagged song3.
			Item ("song" + i, -3.5f + i, -4f, 0.8f).gameObject.tag = "song" + i;
		}
	}

	static GameObject Tile (string name) {
		GameObject tile = Player.Prefab (name);
		// Hit compares a point with half of size times localScale, so at scale 1 a tile answers
		// within 0.75 across and 1.25 up or down of its centre.
		tile.AddComponent<BoxCollider2D> ().size = new Vector2 (1.5f, 2.5f);
		return tile;
	}

	static void MainStage () {
		MainCamera ();
		StageScript stage = new GameObject ("Stage").AddComponent<StageScript> ();
		stage.buttonWhite = Tile ("White").transform;
		stage.buttonWhite.gameObject.AddComponent<TilePressedScript> ().isWhite = true;
		stage.buttonBlack = Tile ("Black").transform;
		stage.buttonBlack.gameObject.AddComponent<TilePressedScript> ();
		stage.buttonBlack.gameObject.AddComponent<Animator> ();
		// The start tile only marks the bottom row: it takes no tap and is never missed.
		TilePressedScript start = Tile ("Start").AddComponent<TilePressedScript> ();
		start.isWhite = start.isNeutral = true;
		stage.buttonStart = start.transform;
		TilePressedScript end = Tile ("End").AddComponent<TilePressedScript> ();
		end.isEnd = end.isNeutral = true;
		stage.buttonEnd = end.transform;
		stage.buttonWrong = Tile ("Wrong").transform;
		// An empty live root object. Its world position is what the tests read as the board's
		// scroll.
		stage.tombolContainer = new GameObject ("Tiles").transform;
		for (int i = 1; i <= 6; i++) {
			GameObject song = new GameObject ("Song" + i);
			song.AddComponent<AudioSource> ();
			// Song1 to Song6 are public fields of StageScript, filled by name. If one of them is
			// missing, GetField returns null and SetValue throws.
			typeof (StageScript).GetField ("Song" + i).SetValue (stage, song);
		}
	}
}

/// <summary>
/// Starts the game at the Splash scene and passes typed commands to the player, one or more
/// frames each, until the input ends or the game quits.
/// </summary>
public static class Program {

	public static void Main () {
		Scenes.Register ();
		// LoadLevel only records the request. The following Frame builds the scene at its end and
		// sends Awake, and Start comes in the next frame.
		Application.LoadLevel (0);
		Player.Frame ();
		string line;
		// Reading stops at the end of input, or once a frame has carried out Application.Quit.
		while (!Player.quit && (line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way in every locale. Text that is not a
	/// number throws FormatException, which Run turns into the usage line.
	/// </summary>
	static float Number (string text) {
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	/// <summary>tap X Y (world units), click X Y (screen pixels), key NAME, wait SECONDS, show.</summary>
	public static void Run (string line) {
		// Because empty entries are removed, extra spaces do no harm. A blank line gives no words,
		// so FirstOrDefault yields null and the null case does nothing.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.FirstOrDefault ()) {
			case "tap":
				Player.Tap (new Vector2 (Number (words [1]), Number (words [2])));
				break;
			case "click":
				Player.Click (new Vector2 (Number (words [1]), Number (words [2])));
				break;
			case "key":
				// Parsing is case-sensitive. An unknown key name throws ArgumentException, which
				// leads to the usage line.
				Player.Press (Enum.Parse<KeyCode> (words [1]));
				break;
			case "wait":
				// Converts seconds to frames at 60 a second, rounded, with at least one frame. For
				// example, "wait 2.1" runs 126 frames and "wait 0" runs 1. The loop stops early
				// once the game quits.
				for (int frame = Math.Max (1, (int)Math.Round (Number (words [1]) * 60)); frame > 0 && !Player.quit; frame--) {
					Player.Frame ();
				}
				break;
			case "show":
				// Toggles are cleared and rebuilt in every frame's OnGUI, so one frame runs first
				// to give Show a current list.
				Player.Frame ();
				Show ();
				break;
			case null:
				break;
			default:
				Console.WriteLine ("unknown command: " + line);
				break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine ("usage: tap X Y | click X Y | key NAME | wait SECONDS | show");
		}
	}

	/// <summary>The scene, the camera, every object with its TextMesh text, and last frame's toggles.</summary>
	static void Show () {
		Console.WriteLine ("scene " + Player.scene);
		Console.WriteLine ("camera " + Camera.main.transform.position);
		foreach (GameObject g in Player.Live ()) {
			// Live lists parents before their children, but every child gets the same single
			// indent whatever its depth.
			string indent = g.transform.parent == null ? "" : "  ";
			TextMesh text = g.GetComponent<TextMesh> ();
			Console.WriteLine (indent + g.name + " " + g.transform.position + (text == null ? "" : " \"" + text.text + "\""));
		}
		foreach (var toggle in Player.toggles) {
			Console.WriteLine ("toggle \"" + toggle.label + "\" " + toggle.rect + (toggle.value ? " on" : " off"));
		}
	}
}
