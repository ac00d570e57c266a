// Stand-in for the engine's object model (UnityEngine): objects, game objects, components, transforms, messages,
// and the host's side: a frame loop that calls the scripts' messages the way the engine does, and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			return (an || bn) ? (an && bn) : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		public static Object Instantiate (Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = source.CopyTree (null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) {
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			copy.Activated ();
			return map [original];
		}
		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }

		// Copies what the engine serializes: public and [SerializeField] fields; references into the copied tree
		// point at the copies.
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof (Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined (typeof (SerializeField), false))) {
						continue;
					}
					// Values are copied by reference, so lists, arrays of non-Object types and
					// plain class instances end up shared between the original and the copy.
					// Public [NonSerialized] fields are copied too. Unity clones by serializing,
					// so there the copy gets its own instances and those fields are not copied.
					object value = f.GetValue (from);
					if (value is Object && map.ContainsKey ((Object)value)) {
						value = map [(Object)value];
					} else if (value is Array && typeof (Object).IsAssignableFrom (value.GetType ().GetElementType ())) {
						Array array = (Array)((Array)value).Clone ();
						for (int i = 0; i < array.Length; i++) {
							Object item = array.GetValue (i) as Object;
							if (!ReferenceEquals (item, null) && map.ContainsKey (item)) {
								array.SetValue (map [item], i);
							}
						}
						value = array;
					}
					f.SetValue (to, value);
				}
			}
			if (from is Behaviour) {
				((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
			}
		}

		/// <summary>
		/// Destruction happens at once here and calls neither OnDisable nor OnDestroy. Unity runs
		/// both and only destroys at the end of the current frame. A Transform is ignored here
		/// without a word, whereas Unity logs an error.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (IsNull (obj)) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				go.transform.Detach ();
				go.MarkDestroyed ();
			} else if (!(obj is Transform)) {
				Component c = (Component)obj;
				c.gameObject.components.Remove (c);
				c.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// Whatever object is passed, its whole root hierarchy is kept. Unity only keeps root
			// objects, or components on them, and logs a warning for a child.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in EngineHost.SceneObjects ()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType (c)) {
						found.Add (c);
					}
				}
			}
			Array result = Array.CreateInstance (type, found.Count);
			for (int i = 0; i < found.Count; i++) {
				result.SetValue (found [i], i);
			}
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool keepOnLoad;
		internal bool isPrefab;
		bool active = true;
		readonly Transform ownTransform;

		public string tag = "Untagged";

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			ownTransform = new Transform ();
			ownTransform.gameObject = this;
			components.Add (ownTransform);
			EngineHost.roots.Add (this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				if (!active || destroyed) {
					return false;
				}
				Transform p = ownTransform.parent;
				return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool value)
		{
			if (active == value) {
				return;
			}
			bool before = activeInHierarchy;
			active = value;
			if (before == activeInHierarchy) {
				return;
			}
			if (value) {
				Activated ();
			} else {
				foreach (GameObject go in Tree (false)) {
					foreach (Component c in go.components.ToArray ()) {
						Behaviour b = c as Behaviour;
						if (b != null && b.enabled) {
							EngineHost.Call (b, "OnDisable");
						}
					}
				}
			}
		}

		// Awake and OnEnable for every component that has just become active.
		internal void Activated ()
		{
			foreach (GameObject go in Tree (true)) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components.ToArray ()) {
					EngineHost.Wake (c as MonoBehaviour);
				}
			}
		}

		internal IEnumerable<GameObject> Tree (bool includeInactive)
		{
			yield return this;
			foreach (Transform child in ownTransform.ChildList ()) {
				if (includeInactive || child.gameObject.activeSelf) {
					foreach (GameObject go in child.gameObject.Tree (includeInactive)) {
						yield return go;
					}
				}
			}
		}

		internal void MarkDestroyed ()
		{
			foreach (GameObject go in Tree (true)) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
		}

		internal GameObject CopyTree (Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (name);
			EngineHost.roots.Remove (copy);
			copy.active = active;
			copy.tag = tag;
			map [this] = copy;
			map [ownTransform] = copy.ownTransform;
			copy.ownTransform.localPosition = ownTransform.localPosition;
			copy.ownTransform.localRotation = ownTransform.localRotation;
			copy.ownTransform.localScale = ownTransform.localScale;
			copy.ownTransform.Attach (parent);
			foreach (Component c in components) {
				if (c is Transform) {
					continue;
				}
				Component nc = (Component)Activator.CreateInstance (c.GetType (), true);
				nc.gameObject = copy;
				copy.components.Add (nc);
				map [c] = nc;
			}
			foreach (Transform child in ownTransform.ChildList ()) {
				child.gameObject.CopyTree (copy.ownTransform, map);
			}
			return copy;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy) {
				EngineHost.Wake (c as MonoBehaviour);
			}
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType (c)) {
					return c;
				}
			}
			return null;
		}
		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components) {
				if (c is T) {
					list.Add ((T)(object)c);
				}
			}
			return list.ToArray ();
		}
		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all [0] : default (T);
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> list = new List<T> ();
			if (!includeInactive && !activeInHierarchy) {
				return list.ToArray ();
			}
			foreach (GameObject go in Tree (includeInactive)) {
				list.AddRange (go.GetComponents<T> ());
			}
			return list.ToArray ();
		}
		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		// Calls the method on every component of an active object; private methods too.
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray ()) {
					if (!c.destroyed && EngineHost.Call (c, methodName, value)) {
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Finds an active object by name or path: "A/B" is B under a parent A; a leading "/" means A is a root.
		public static GameObject Find (string path)
		{
			bool rootOnly = path.StartsWith ("/");
			string[] names = path.TrimStart ('/').Split ('/');
			foreach (GameObject go in EngineHost.SceneObjects ()) {
				if (go.name != names [names.Length - 1] || !go.activeInHierarchy) {
					continue;
				}
				Transform t = go.transform;
				int i = names.Length - 2;
				for (; i >= 0; i--) {
					t = t.parent;
					if (t == null || t.name != names [i]) {
						break;
					}
				}
				if (i < 0 && (!rootOnly || t.parent == null)) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentsInChildren<T> (includeInactive); }
		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { gameObject.SendMessage (methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { gameObject.SendMessage (methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				if (gameObject != null && gameObject.activeInHierarchy) {
					if (value) {
						EngineHost.Wake (this as MonoBehaviour);
					} else {
						EngineHost.Call (this, "OnDisable");
					}
				}
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal List<Transform> ChildList () { return new List<Transform> (children); }

		internal void Detach ()
		{
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
			} else {
				EngineHost.roots.Remove (gameObject);
			}
			parentTransform = null;
		}
		internal void Attach (Transform p)
		{
			parentTransform = p;
			if (p != null) {
				p.children.Add (this);
			} else if (!gameObject.isPrefab) {
				EngineHost.roots.Add (gameObject);
			}
		}

		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Detach ();
			Attach (p);
			// Only world position and rotation are restored, and localScale is left unchanged.
			// Unity also keeps the world scale when worldPositionStays is true.
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public IEnumerator GetEnumerator () { return ChildList ().GetEnumerator (); }
		// Finds a descendant by name or "A/B" path, inactive ones included.
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform next = null;
				foreach (Transform child in t.children) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS (localPosition, localRotation, localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}
		public Vector3 TransformPoint (Vector3 p) { return localToWorldMatrix.MultiplyPoint (p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			if (parentTransform != null) {
				p = parentTransform.InverseTransformPoint (p);
			}
			Vector3 v = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }
	}

	// The host's side of the engine: what the engine itself does around the scripts.
	public static class EngineHost
	{
		public const float FrameStep = 1f / 60f;
		internal static readonly List<GameObject> roots = new List<GameObject> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		/// <summary>Set when the game calls Application.Quit.</summary>
		public static bool quitRequested;

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			foreach (GameObject root in roots.ToArray ()) {
				foreach (GameObject go in root.Tree (true)) {
					yield return go;
				}
			}
		}

		// Calls a message on a component by name, with or without its one argument; false when it has none.
		internal static bool Call (Component target, string methodName, object value = null)
		{
			MethodInfo method = Find (target.GetType (), methodName);
			if (method == null) {
				return false;
			}
			method.Invoke (target, method.GetParameters ().Length == 0 ? null : new object[] { value });
			return true;
		}

		static MethodInfo Find (Type type, string methodName)
		{
			string key = type.FullName + ":" + methodName;
			MethodInfo found;
			if (methods.TryGetValue (key, out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == methodName && m.GetParameters ().Length <= 1) {
						found = m;
						break;
					}
				}
			}
			methods [key] = found;
			return found;
		}

		internal static void Wake (MonoBehaviour b)
		{
			if (b == null || b.destroyed) {
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				Call (b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy) {
				Call (b, "OnEnable");
			}
		}

		/// <summary>Runs one frame: Start where due, then FixedUpdate, Update, LateUpdate and OnGUI.</summary>
		public static void Frame ()
		{
			Time.Advance (FrameStep);
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (GameObject go in SceneObjects ()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is MonoBehaviour) {
							live.Add ((MonoBehaviour)c);
						}
					}
				}
			}
			foreach (MonoBehaviour b in live) {
				if (!b.started && b.isActiveAndEnabled && !b.destroyed) {
					b.started = true;
					Call (b, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame whenever timeScale is above zero. Unity runs
			// it zero or more times per frame to keep to its fixed timestep.
			string[] phases = Time.timeScale > 0f ? new[] { "FixedUpdate", "Update", "LateUpdate", "OnGUI" } : new[] { "Update", "LateUpdate", "OnGUI" };
			foreach (string phase in phases) {
				foreach (MonoBehaviour b in live) {
					if (b.started && !b.destroyed && b.isActiveAndEnabled) {
						Call (b, phase);
					}
				}
			}
			Input.EndFrame ();
			GUI.EndFrame ();
		}

		public static void Frames (int count)
		{
			for (int i = 0; i < count; i++) {
				Frame ();
			}
		}

		public static void RunFor (float seconds) { Frames ((int)Math.Ceiling (seconds / FrameStep)); }

		/// <summary>Destroys every object and clears time, input and scene handlers.</summary>
		public static void Reset ()
		{
			foreach (GameObject root in roots.ToArray ()) {
				Object.Destroy (root);
			}
			roots.Clear ();
			Time.Reset ();
			Input.Reset ();
			GUI.EndFrame ();
			quitRequested = false;
			SceneManagement.SceneManager.Clear ();
		}

		/// <summary>Takes an object out of the scene so that it serves as a prefab: Instantiate copies it in.</summary>
		public static GameObject MakePrefab (GameObject go)
		{
			go.transform.Detach ();
			go.isPrefab = true;
			return go;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static Scene active;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene () { return active; }

		// Destroys every root object not kept by DontDestroyOnLoad, then lets the host build the new scene.
		public static void LoadScene (string sceneName)
		{
			// Loading happens at once here: the old roots are destroyed and sceneLoaded fires
			// before LoadScene returns. Unity finishes the load in a later frame.
			foreach (GameObject root in EngineHost.roots.ToArray ()) {
				if (!root.keepOnLoad) {
					Object.Destroy (root);
				}
			}
			active = new Scene { name = sceneName };
			if (sceneLoaded != null) {
				sceneLoaded (active, LoadSceneMode.Single);
			}
		}

		internal static void Clear ()
		{
			sceneLoaded = null;
			active = new Scene ();
		}
	}
}

namespace UnityEngine.UI
{
	// The game names this namespace; nothing in it is used.
	internal static class NamespaceMarker { }
}
