// Stand-in for the engine's parts (UnityEngine): time, input fed by the host, physics bodies without a solver,
// cameras, animation and audio without output, resources, player prefs in a file, and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine classes the game calls, with state the host drives. Time advances by a
	/// step the host passes in, and input holds only what the host pressed or set. Bodies,
	/// animations and audio sources record their calls without simulating or sounding, and
	/// preferences are saved as a tab-separated text file.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime = EngineHost.FrameStep;
		public static float maximumDeltaTime = 1f / 3f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance (float step)
		{
			deltaTime = Math.Min (step * timeScale, maximumDeltaTime);
			time += deltaTime;
			if (timeScale > 0f) {
				fixedTime = time;
			}
			frameCount++;
		}
		internal static void Reset ()
		{
			deltaTime = time = fixedTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			maximumDeltaTime = 1f / 3f;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Input as the host feeds it; presses and touches last one frame.
	public static class Input
	{
		static readonly HashSet<string> buttons = new HashSet<string> ();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static bool GetButtonDown (string buttonName) { return buttons.Contains (buttonName); }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
		/// axis name that is not set up in its input settings.
		/// </summary>
		public static float GetAxis (string axisName) { float v; return axes.TryGetValue (axisName, out v) ? v : 0f; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch (int index) { return touchList [index]; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone (); } }

		public static void PressButton (string buttonName) { buttons.Add (buttonName); }
		public static void PressKey (KeyCode key) { keys.Add (key); }
		public static void SetAxis (string axisName, float value) { axes [axisName] = value; }
		public static void SetTouches (params Touch[] list) { touchList = list; }

		internal static void Reset ()
		{
			axes.Clear ();
			EndFrame ();
		}

		internal static void EndFrame ()
		{
			buttons.Clear ();
			keys.Clear ();
			touchList = new Touch[0];
		}
	}

	public static class GUI
	{
		static string clicked;
		/// <summary>Host side: the button with this text reports a click in the next OnGUI.</summary>
		public static void Click (string text) { clicked = text; }
		public static bool Button (Rect position, string text)
		{
			if (clicked != text) {
				return false;
			}
			clicked = null;
			return true;
		}
		internal static void EndFrame () { clicked = null; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	// A body without a solver: forces change its velocity, nothing moves it.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public float maxAngularVelocity = 7f;
		public RigidbodyConstraints constraints;

		public void AddForce (Vector3 force) { AddForce (force, ForceMode.Force); }
		/// <summary>
		/// The velocity changes at once, and nothing turns it into movement; Unity applies added
		/// forces on its next physics step.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode)
		{
			if (isKinematic) {
				return;
			}
			switch (mode) {
			case ForceMode.Force:
				velocity += force * (Time.fixedDeltaTime / mass);
				break;
			case ForceMode.Acceleration:
				velocity += force * Time.fixedDeltaTime;
				break;
			case ForceMode.Impulse:
				velocity += force / mass;
				break;
			case ForceMode.VelocityChange:
				velocity += force;
				break;
			}
		}
		public void AddRelativeForce (Vector3 force, ForceMode mode) { AddForce (transform.TransformDirection (force), mode); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
	}
	public class Collider2D : Component { }

	public class Collision
	{
		/// <summary>Host side: the contact with another collider.</summary>
		public Collision (Collider other) { collider = other; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody> (); } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
	}
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
	}

	// No solver, so no ray hits anything.
	public static class Physics
	{
		public static RaycastHit[] RaycastAll (Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll (Ray ray, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
	}
	public static class Physics2D
	{
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction) { return new RaycastHit2D[0]; }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect (0f, 0f, 1f, 1f);
		public float fieldOfView = 60f;
		public int cullingMask = -1;

		public static Camera main {
			get {
				foreach (Camera c in (Camera[])FindObjectsOfType (typeof (Camera))) {
					if (c.enabled && c.tag == "MainCamera") {
						return c;
					}
				}
				return null;
			}
		}

		// A ray from the camera through a screen point, within its viewport and field of view.
		public Ray ScreenPointToRay (Vector3 point)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			float vx = (point.x - Screen.width * rect.x) / w * 2f - 1f, vy = (point.y - Screen.height * rect.y) / h * 2f - 1f;
			float t = Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray (transform.position, transform.TransformDirection (new Vector3 (vx * t * w / h, vy * t, 1f)));
		}
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	// No clips: a played clip stays playing until it is stopped or replaced.
	public class Animation : Behaviour
	{
		string current;

		public bool isPlaying { get { return current != null; } }
		public bool IsPlaying (string clipName) { return current == clipName; }
		/// <summary>
		/// This returns true for any name, since there are no clips; Unity returns false when the
		/// clip cannot be played.
		/// </summary>
		public bool Play (string clipName) { current = clipName; return true; }
		public bool Play (string clipName, PlayMode mode) { return Play (clipName); }
		public void PlayQueued (string clipName)
		{
			if (current == null) {
				current = clipName;
			}
		}
		public void CrossFade (string clipName, float fadeLength) { current = clipName; }
		public void Stop () { current = null; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// This always fills the buffer with zeros and reports success, while Unity copies the
		/// clip's real samples starting at offsetSamples.
		/// </summary>
		public bool GetData (float[] data, int offsetSamples)
		{
			Array.Clear (data, 0, data.Length);
			return true;
		}
	}

	// Keeps the play state; there is no sound output.
	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip shot) { }
		public void PlayOneShot (AudioClip shot, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Clear () { }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}
	public class Renderer : Component
	{
		Material own;
		public Material material { get { return own ?? (own = new Material ()); } set { own = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class TextAsset : Object
	{
		public TextAsset (string text) { this.text = text; }
		public string text { get; private set; }
	}

	// Loads from a Resources folder beside the program; no art ships, so only text files load.
	public static class Resources
	{
		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static T Load<T> (string path) where T : Object { return Load (path, typeof (T)) as T; }
		public static Object Load (string path, Type systemTypeInstance)
		{
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources");
			if (!systemTypeInstance.IsAssignableFrom (typeof (TextAsset)) || !Directory.Exists (folder)) {
				return null;
			}
			foreach (string file in Directory.GetFiles (Path.Combine (folder, Path.GetDirectoryName (path) ?? ""), Path.GetFileName (path) + ".*")) {
				TextAsset asset = new TextAsset (File.ReadAllText (file));
				asset.name = Path.GetFileName (path);
				return asset;
			}
			return null;
		}
	}

	// Kept in a file under Application.persistentDataPath.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (FilePath)) {
						foreach (string line in File.ReadAllLines (FilePath)) {
							int tab = line.IndexOf ('\t');
							values [Unescape (line.Substring (0, tab))] = Unescape (line.Substring (tab + 1));
						}
					}
				}
				return values;
			}
		}
		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n"); }
		static string Unescape (string s) { return s.Replace ("\\n", "\n").Replace ("\\t", "\t").Replace ("\\\\", "\\"); }

		public static void DeleteAll () { Values.Clear (); }
		public static void SetInt (string key, int value) { Values [key] = value.ToString (); }
		/// <summary>
		/// A stored value that is not an integer, such as one written by SetString, makes int.Parse
		/// throw here; Unity returns the default for a key that does not hold an int.
		/// </summary>
		public static int GetInt (string key, int defaultValue = 0) { string v; return Values.TryGetValue (key, out v) ? int.Parse (v) : defaultValue; }
		public static void SetString (string key, string value) { Values [key] = value; }
		public static string GetString (string key, string defaultValue = "") { string v; return Values.TryGetValue (key, out v) ? v : defaultValue; }
		public static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> pair in Values) {
				lines.Add (Escape (pair.Key) + "\t" + Escape (pair.Value));
			}
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (FilePath, lines);
		}
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>This machine's platform; a test may set another.</summary>
		public static RuntimePlatform platform = OperatingSystem.IsWindows () ? RuntimePlatform.WindowsPlayer : (OperatingSystem.IsMacOS () ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer);
		public static string persistentDataPath {
			get { return Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".standin-player-data"); }
		}
		// This program is not a store build, and the check is available.
		public static bool genuine { get { return false; } }
		public static bool genuineCheckAvailable { get { return true; } }

		public static void Quit ()
		{
			Console.WriteLine ("Application.Quit");
			EngineHost.quitRequested = true;
		}
		public static void OpenURL (string url) { Console.WriteLine ("Application.OpenURL " + url); }

		// Writes a blank PNG of the screen size times superSize.
		public static void CaptureScreenshot (string filename, int superSize)
		{
			int w = Screen.width * Math.Max (superSize, 1), h = Screen.height * Math.Max (superSize, 1);
			MemoryStream raw = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (raw, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[w * 3 + 1];
				for (int y = 0; y < h; y++) {
					z.Write (row, 0, row.Length);
				}
			}
			using (FileStream file = File.Create (filename)) {
				file.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				BigEndian (header, 0, w);
				BigEndian (header, 4, h);
				header [8] = 8;
				header [9] = 2;
				Chunk (file, "IHDR", header);
				Chunk (file, "IDAT", raw.ToArray ());
				Chunk (file, "IEND", new byte[0]);
			}
		}
		static void BigEndian (byte[] b, int at, int v)
		{
			b [at] = (byte)(v >> 24); b [at + 1] = (byte)(v >> 16); b [at + 2] = (byte)(v >> 8); b [at + 3] = (byte)v;
		}
		static void Chunk (Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian (head, 0, data.Length);
			for (int i = 0; i < 4; i++) {
				head [4 + i] = (byte)type [i];
			}
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head [i] : data [i - 8];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			byte[] tail = new byte[4];
			BigEndian (tail, 0, (int)~crc);
			s.Write (head, 0, 8);
			s.Write (data, 0, data.Length);
			s.Write (tail, 0, 4);
		}
	}

	// This machine has no microphone.
	public static class Microphone
	{
		public static string[] devices { get { return new string[0]; } }
		public static AudioClip Start (string deviceName, bool loop, int lengthSec, int frequency) { return null; }
		public static int GetPosition (string deviceName) { return 0; }
	}
}
