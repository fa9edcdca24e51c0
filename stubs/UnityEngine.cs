// Stand-in for UnityEngine, the Unity engine and its player: not the engine, only the members
// that src/ calls, with a small player loop (scenes, frames, taps, keys). What a device would do
// (sound, a URL, a scene load, quitting) is printed on standard output.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The player: scenes in build order, the live objects, and one frame at a time.
	/// </summary>
	public static class Player {
		public static readonly List<GameObject> roots = new List<GameObject> ();
		public static readonly List<(Rect rect, string label, bool value)> toggles = new List<(Rect, string, bool)> ();
		public static string scene;
		public static bool quit;
		internal static readonly List<(string name, System.Action build)> scenes = new List<(string, System.Action)> ();
		internal static readonly List<Object> destroying = new List<Object> ();
		internal static int loading = -1;
		internal static bool quitting;
		internal static Vector2? tap, click;
		internal static KeyCode key;
		static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo> ();

		/// <summary>Forgets every scene, object, tween and preference.</summary>
		public static void Reset () {
			roots.Clear ();
			toggles.Clear ();
			scenes.Clear ();
			destroying.Clear ();
			scene = null;
			quit = quitting = false;
			loading = -1;
			PlayerPrefs.DeleteAll ();
			LeanTween.running.Clear ();
		}

		public static void AddScene (string name, System.Action build) {
			scenes.Add ((name, build));
		}

		public static GameObject Prefab (string name) {
			return new GameObject (name, true);
		}

		public static void Tap (Vector2 point) {
			tap = point;
			Frame ();
		}

		public static void Click (Vector2 point) {
			click = point;
			Frame ();
		}

		public static void Press (KeyCode code) {
			key = code;
			Frame ();
		}

		/// <summary>Every live object, parents before their children.</summary>
		public static List<GameObject> Live () {
			List<GameObject> all = new List<GameObject> ();
			foreach (GameObject root in roots.ToList ()) {
				Walk (root.transform, all);
			}
			return all;
		}

		static void Walk (Transform t, List<GameObject> all) {
			all.Add (t.gameObject);
			foreach (Transform child in t.children) {
				Walk (child, all);
			}
		}

		static List<MonoBehaviour> Behaviours () {
			return Live ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		}

		internal static void Send (MonoBehaviour target, string message) {
			System.Type type = target.GetType ();
			if (!messages.TryGetValue ((type, message), out MethodInfo method)) {
				method = type.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				messages [(type, message)] = method;
			}
			method?.Invoke (target, null);
		}

		// Awake for what a scene load or Instantiate has just made.
		internal static void Wake () {
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awake)) {
				b.awake = true;
				Send (b, "Awake");
			}
		}

		/// <summary>
		/// One frame of 1/60 s: Start, the mouse events, Update, the tweens, OnGUI, then the
		/// destroys, quitting and a requested scene load.
		/// </summary>
		public static void Frame () {
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
			if (tap is Vector2 point && Hit (point) is GameObject hit) {
				// Both mouse messages go to the hit object in the same frame, and only objects
				// that have a BoxCollider2D can be hit. In Unity, OnMouseDown comes when the
				// button is pressed and OnMouseUp when it is released.
				foreach (string message in new [] { "OnMouseDown", "OnMouseUp" }) {
					hit.components.OfType<MonoBehaviour> ().ToList ().ForEach (b => Send (b, message));
				}
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started)) {
				Send (b, "Update");
			}
			LeanTween.Update ();
			toggles.Clear ();
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started)) {
				Send (b, "OnGUI");
			}
			tap = click = null;
			key = KeyCode.None;
			foreach (Object o in destroying.ToList ()) {
				if (o is GameObject g) {
					Remove (g);
				} else if (o is Component c) {
					c.gameObject.components.Remove (c);
				}
			}
			destroying.Clear ();
			if (quitting) {
				Debug.Log ("quit");
				Behaviours ().ForEach (b => Send (b, "OnApplicationQuit"));
				quit = true;
			} else if (loading >= 0) {
				Load ();
			}
		}

		static void Load () {
			foreach (GameObject g in roots.ToList ().Where (g => !g.kept)) {
				Remove (g);
			}
			scene = scenes [loading].name;
			Debug.Log ("load scene " + scene);
			scenes [loading].build ();
			loading = -1;
			Wake ();
		}

		static void Remove (GameObject g) {
			if (g.transform.parent == null) {
				roots.Remove (g);
			} else {
				g.transform.parent.children.Remove (g.transform);
			}
			List<GameObject> family = new List<GameObject> ();
			Walk (g.transform, family);
			family.ForEach (f => f.destroyed = true);
		}

		/// <summary>The front-most (lowest z) object whose BoxCollider2D holds the point.</summary>
		static GameObject Hit (Vector2 p) {
			GameObject best = null;
			foreach (GameObject g in Live ()) {
				BoxCollider2D box = g.GetComponent<BoxCollider2D> ();
				Vector3 c = g.transform.position;
				Vector3 s = g.transform.localScale;
				if (box != null && System.Math.Abs (p.x - c.x) <= box.size.x * s.x / 2 && System.Math.Abs (p.y - c.y) <= box.size.y * s.y / 2
					&& (best == null || c.z < best.transform.position.z)) {
					best = g;
				}
			}
			return best;
		}
	}

	/// <summary>Base of everything the scripts find, clone and destroy.</summary>
	public class Object {
		public virtual string name { get; set; }

		public static T Instantiate<T> (T original) where T : Object {
			Component part = original as Component;
			GameObject source = part == null ? original as GameObject : part.gameObject;
			GameObject copy = Clone (source, null);
			copy.name = source.name + "(Clone)";
			Player.Wake ();
			if (part == null) {
				return copy as T;
			}
			return (part is Transform ? copy.transform : copy.components [source.components.IndexOf (part)]) as T;
		}

		static GameObject Clone (GameObject source, Transform parent) {
			GameObject copy = new GameObject (source.name) { tag = source.tag };
			if (parent != null) {
				copy.transform.parent = parent;
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				copy.components.Add (c.CopyTo (copy));
			}
			foreach (Transform child in source.transform.children.ToList ()) {
				Clone (child.gameObject, copy.transform);
			}
			return copy;
		}

		/// <summary>A whole object with its children, or one component, at the end of the frame.</summary>
		public static void Destroy (Object target) {
			Player.destroying.Add (target);
		}

		public static T FindObjectOfType<T> () where T : Component {
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Player.Live ().SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}

		public static void DontDestroyOnLoad (Object target) {
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept, destroyed;

		public GameObject (string name) : this (name, false) {
		}

		internal GameObject (string name, bool prefab) {
			this.name = name;
			transform = new Transform { gameObject = this };
			if (!prefab) {
				Player.roots.Add (this);
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return transform as T ?? components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awake, started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		// Field values are copied as they are, like the inspector's values on a prefab.
		internal Component CopyTo (GameObject owner) {
			// MemberwiseClone keeps every reference as it was. Unity's Instantiate points
			// references to objects inside the cloned hierarchy at their copies.
			Component c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			c.awake = c.started = false;
			return c;
		}
	}

	/// <summary>Position in world space: the parent's position plus the object's own offset.</summary>
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				} else {
					Player.roots.Remove (gameObject);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				} else {
					Player.roots.Add (gameObject);
				}
				position = world;
			}
		}

		public Transform Find (string childName) {
			return children.FirstOrDefault (c => c.gameObject.name == childName);
		}
	}

	public class MonoBehaviour : Component {
		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 p) {
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height);
		}
	}

	public class RectOffset {
		public int left;
	}

	public class GUIStyle {
		public int fontSize;
		public RectOffset padding = new RectOffset ();
	}

	public class GUISkin {
		public GUIStyle[] customStyles;
	}

	public static class GUI {
		/// <summary>Returns the flipped value when a click of this frame falls in its rect.</summary>
		public static bool Toggle (Rect position, bool value, string text, GUIStyle style) {
			if (Player.click is Vector2 c && position.Contains (c)) {
				value = !value;
			}
			Player.toggles.Add ((position, text, value));
			return value;
		}
	}

	public static class Mathf {
		public static int RoundToInt (float f) => (int)System.Math.Round (f);
		public static int FloorToInt (float f) => (int)System.Math.Floor (f);
		public static float Floor (float f) => (float)System.Math.Floor (f);
	}

	public static class Random {
		static readonly System.Random source = new System.Random ();
		public static float value => (float)source.NextDouble ();
	}

	public static class Time {
		/// <summary>
		/// The stub always gives 1/60 s. In Unity the value is the actual time the last frame took.
		/// </summary>
		public static float deltaTime => 1f / 60f;
	}

	public static class Screen {
		/// <summary>
		/// These sizes are fixed in this stub. In Unity they are the current screen or window in
		/// pixels.
		/// </summary>
		public static int width => 600;
		public static int height => 1000;
	}

	/// <summary>In memory only, so they last for one run of the player.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static void DeleteAll () => values.Clear ();
		public static bool HasKey (string key) => values.ContainsKey (key);
		public static void SetFloat (string key, float value) => values [key] = value;
		public static float GetFloat (string key) => values.TryGetValue (key, out object v) ? (float)v : 0f;
		public static void SetString (string key, string value) => values [key] = value;
		public static string GetString (string key) => values.TryGetValue (key, out object v) ? (string)v : "";
	}

	public static class Debug {
		public static void Log (object message) => System.Console.WriteLine (message);
		public static void LogWarning (object message) => System.Console.WriteLine ("Warning: " + message);
		public static void LogError (object message) => System.Console.WriteLine ("Error: " + message);
	}

	public enum KeyCode { None, Escape }

	/// <summary>A key is down for the one frame it is pressed in; a tap is mouse button 0.</summary>
	public static class Input {
		public static bool GetKey (KeyCode code) => code != KeyCode.None && Player.key == code;
		/// <summary>
		/// In this stub GetKey is true only in the frame the key is pressed in. In Unity GetKey
		/// stays true in every frame while the key is held, and only GetKeyDown is limited to the
		/// first frame.
		/// </summary>
		public static bool GetKeyDown (KeyCode code) => GetKey (code);
		public static bool GetMouseButtonDown (int button) => button == 0 && Player.tap != null;
	}

	public class Camera : Component {
		public float aspect;
		/// <summary>
		/// The stub returns the first Camera found, whatever its tag. Unity returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectOfType<Camera> ();
	}

	public class TextMesh : Component {
		public string text;
		public int fontSize;
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
			Debug.Log ("AudioSource " + name + " started");
		}

		public void Stop () {
			if (isPlaying) {
				Debug.Log ("AudioSource " + name + " stopped");
			}
			isPlaying = false;
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Debug.Log ("play clip " + clip.name);
		}
	}

	public class Animator : Component {
		/// <summary>
		/// The stub ignores the trigger. In Unity, SetTrigger sets the named trigger parameter on
		/// the animator controller.
		/// </summary>
		public void SetTrigger (string name) {
		}
	}

	/// <summary>Its size, times the object's localScale, centred on the object.</summary>
	public class BoxCollider2D : Component {
		public Vector2 size = new Vector2 (1, 1);
	}

	public static class Application {
		/// <summary>
		/// An unknown name makes FindIndex give -1, so Frame loads nothing and says nothing. Unity
		/// logs an error for a scene that is not in the build.
		/// </summary>
		public static void LoadLevel (string name) => Player.loading = Player.scenes.FindIndex (s => s.name == name);
		public static void LoadLevel (int index) => Player.loading = index;
		public static void Quit () => Player.quitting = true;
		public static void OpenURL (string url) => Debug.Log ("open URL " + url);
	}
}
