// Stand-in for the Unity engine's core (UnityEngine, UnityEngine.SceneManagement): objects and components,
// transforms, the frame loop, time, input, scenes, PlayerPrefs and Resources. Not the engine: the host
// (example/) registers a builder per scene and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only a GameObject is removed, at once and with its children; destroying a component does
		/// nothing here, while Unity removes it and defers either destruction to the end of the
		/// frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			var go = obj as GameObject;
			if (go != null) {
				go.transform.SetParent (null, false);
				Engine.Remove (go);
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unlike Unity, switching an object on calls no Awake or OnEnable here; they wait for the
		/// next frame's wake pass.
		/// </summary>
		public void SetActive (bool value)
		{
			active = value;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Awake and OnEnable of a new behaviour also wait for the next frame's wake pass, where
		/// Unity runs them inside AddComponent on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool woke, started, wasOn;

		public void Invoke (string methodName, float time)
		{
			StartCoroutine (Later (methodName, time));
		}

		IEnumerator Later (string methodName, float time)
		{
			yield return new WaitForSeconds (time);
			Send (methodName);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Step (new Engine.Routine { owner = this, body = routine });
		}

		internal void Send (string message, params object[] args)
		{
			var method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke (this, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.ToString ());
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			// World position and rotation are kept, but scale is not adjusted, unlike Unity.
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale (parent.localScale, localPosition); }
			set { localPosition = parent == null ? value : Vector3.Scale (Quaternion.Inverse (parent.rotation) * (value - parent.position), Vector3.Inverse (parent.localScale)); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate (Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler (eulers);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			Rotate (new Vector3 (xAngle, yAngle, zAngle));
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public RequireComponent (Type requiredComponent)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float timeScale = 1f;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		// Set by the host before each frame: the fingers on the screen, and Back for one frame.
		public static Touch[] touches = new Touch[0];
		public static bool back;
		static bool wasDown, lifted;

		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButton (int button)
		{
			return touchCount > 0;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return lifted;
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return key == KeyCode.Escape && back;
		}

		internal static void NextFrame ()
		{
			lifted = wasDown && touchCount == 0;
			wasDown = touchCount > 0;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720, unlike Unity, which reports the device's width.
		/// </summary>
		public static int width { get { return 720; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class SystemInfo
	{
		// Set by the host: the GPU's shader level.
		public static int graphicsShaderLevel = 45;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Ints only, held in memory and wiped by Engine.Reset; Unity also stores floats and
		/// strings and keeps them between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key)
		{
			int value;
			return ints.TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			ints [key] = value;
		}

		public static void DeleteAll ()
		{
			ints.Clear ();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static T Load<T> (string path) where T : Object
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			// Only text files in a Resources folder beside the program load, always as TextAsset;
			// any other asset gives null, unlike Unity.
			return File.Exists (file) ? new TextAsset { name = path, text = File.ReadAllText (file) } as T : null;
		}
	}

	// What the host uses: the scenes it registers, one frame at a time, and what the scene holds.
	public static class Engine
	{
		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal float at;
			internal int frame;
		}

		public const float frameTime = 1f / 30f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string scene { get; private set; }
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<Action> endOfFrame = new List<Action> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static string sceneToLoad;
		static AsyncOperation loading;
		static int frameCount;
		static double clock;

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		// The components of this kind on active objects.
		public static IEnumerable<T> All<T> ()
		{
			return objects.ToArray ().Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ());
		}

		internal static void Print (string line)
		{
			Console.WriteLine (line);
		}

		// A fresh game: no objects, no saved prefs, time and ads from zero.
		public static void Reset ()
		{
			Clear ();
			endOfFrame.Clear ();
			sceneToLoad = scene = null;
			Time.time = Time.deltaTime = 0f;
			clock = 0.0;
			Time.timeScale = 1f;
			Input.touches = new Touch[0];
			Input.back = false;
			Input.NextFrame ();
			PlayerPrefs.DeleteAll ();
			UnityEngine.Advertisements.Advertisement.Reset ();
		}

		static void Clear ()
		{
			foreach (var o in objects) {
				o.destroyed = true;
			}
			objects.Clear ();
			routines.Clear ();
			touching.Clear ();
		}

		internal static void Remove (GameObject go)
		{
			go.destroyed = true;
			objects.Remove (go);
			for (int i = 0; i < go.transform.childCount; i++) {
				Remove (go.transform.GetChild (i).gameObject);
			}
		}

		internal static AsyncOperation Load (string sceneName)
		{
			sceneToLoad = sceneName;
			return loading = new AsyncOperation ();
		}

		internal static void AtEndOfFrame (Action action)
		{
			endOfFrame.Add (action);
		}

		public static void Frame ()
		{
			frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			clock += Time.deltaTime;
			Time.time = (float)clock;
			Input.NextFrame ();
			Wake ();
			foreach (var b in Live ().Where (b => !b.started)) {
				b.started = true;
				b.Send ("Start");
			}
			foreach (var b in Live ().Where (b => b.started)) {
				b.Send ("Update");
			}
			foreach (var r in routines.ToArray ()) {
				// A coroutine keeps running while its object is inactive, as long as it is not
				// destroyed; Unity stops coroutines when the object is deactivated.
				if (!r.owner.gameObject.destroyed && r.frame < frameCount && Time.time + 0.0001f >= r.at) {
					routines.Remove (r);
					Step (r);
				}
			}
			Triggers ();
			while (endOfFrame.Count > 0) {
				var action = endOfFrame [0];
				endOfFrame.RemoveAt (0);
				action ();
			}
			if (sceneToLoad != null) {
				Clear ();
				scene = sceneToLoad;
				sceneToLoad = null;
				scenes [scene] ();
				loading.isDone = true;
				Wake ();
			}
			Input.back = false;
		}

		static MonoBehaviour[] Behaviours ()
		{
			return objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		static IEnumerable<MonoBehaviour> Live ()
		{
			return Behaviours ().Where (b => b.woke && b.enabled && b.gameObject.activeInHierarchy);
		}

		// Awake, then OnEnable, of the behaviours of active objects that have not woken yet; OnEnable
		// again for a behaviour switched back on.
		static void Wake ()
		{
			var all = Behaviours ();
			foreach (var b in all.Where (b => !b.woke && b.gameObject.activeInHierarchy)) {
				b.woke = true;
				b.Send ("Awake");
			}
			foreach (var b in all) {
				bool on = b.woke && b.enabled && b.gameObject.activeInHierarchy;
				if (on && !b.wasOn) {
					b.Send ("OnEnable");
				}
				b.wasOn = on;
			}
		}

		// Runs a coroutine to its next yield; `null` waits a frame, WaitForSeconds waits scaled time.
		internal static void Step (Routine r)
		{
			bool more;
			try {
				more = r.body.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e.ToString ());
				return;
			}
			if (more) {
				var wait = r.body.Current as WaitForSeconds;
				r.at = wait == null ? 0f : Time.time + wait.seconds;
				r.frame = frameCount;
				routines.Add (r);
			}
		}

		// Each collider is a sphere of its radius; a contact that begins calls OnTriggerEnter on both sides.
		static void Triggers ()
		{
			var colliders = All<Collider> ().Where (c => c.enabled).ToArray ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders [i], b = colliders [j];
					if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) {
						continue;
					}
					// Any two overlapping enabled colliders trigger here, with no trigger flag or
					// rigidbody needed as in Unity.
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) {
						foreach (var (self, other) in new[] { (a, b), (b, a) }) {
							foreach (var m in self.gameObject.components.OfType<MonoBehaviour> ().ToArray ()) {
								m.Send ("OnTriggerEnter", other);
							}
						}
					}
				}
			}
			touching = now;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName)
		{
			Engine.Load (sceneName);
		}

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			return Engine.Load (sceneName);
		}
	}
}
