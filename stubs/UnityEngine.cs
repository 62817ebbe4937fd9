// Stand-in for the Unity engine (namespace UnityEngine), which cannot run here: only the members that
// src/, stubs/ and the example use, and a frame loop like the engine's (Engine.frame). It draws
// nothing and has no collisions: the host says which pins fall and what the ball touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only a GameObject is destroyed here, and at once. A component passed in is left in place,
	/// while Unity removes it, and Unity delays every destruction until after the current Update
	/// loop.
	/// </summary>
	public enum KeyCode { None, Escape }

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator == (Object a, Object b) { return alive(a) ? ReferenceEquals(a, b) : !alive(b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o && this == o; }
		public override int GetHashCode () { return base.GetHashCode(); }
		static bool alive (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static GameObject Instantiate (GameObject original) { return original.copy(null); }
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject g = Instantiate(original);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		public static void Destroy (Object obj)
		{
			GameObject g = obj as GameObject;
			if (g == null)
				return;
			g.destroyed = true;
			GameObject.scene.Remove(g);
			foreach (Transform child in g.transform.children)
				Destroy(child.gameObject);
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>Every object of the loaded scene; a new object joins it.</summary>
		public static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		/// <summary>
		/// Awake is not called here, while Unity calls a new behaviour's Awake inside AddComponent.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() { T c = new T(); c.gameObject = this; components.Add(c); return c; }
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T> () where T : Component { return components.OfType<T>().ToArray(); }
		/// <summary>
		/// A method that no behaviour has is skipped silently here, unlike Unity, which by default
		/// logs an error when a message finds no receiver.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
				b.call(methodName, value);
		}
		internal GameObject copy (Transform parent)
		{
			GameObject g = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			g.components = components.Select(c => c.copy(g)).ToList();
			g.transform = g.GetComponent<Transform>();
			if (parent != null)
				g.transform.SetParent(parent);
			foreach (Transform child in transform.children)
				child.gameObject.copy(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		internal virtual Component copy (GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 up { get { return rotation * Vector3.up; } }
		public void Translate (float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		/// <summary>
		/// Only a direct child's name matches here, while Unity also takes a path such as a/b down
		/// the hierarchy.
		/// </summary>
		public Transform Find (string name) { return children.FirstOrDefault(c => c.name == name && c.gameObject != null); }
		/// <summary>
		/// The transform is not taken out of its old parent's children here, as Unity does when it
		/// reparents.
		/// </summary>
		public void SetParent (Transform p)
		{
			parent = p;
			p.children.Add(this);
		}
		internal override Component copy (GameObject owner)
		{
			Transform t = (Transform)base.copy(owner);
			t.parent = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		List<(IEnumerator routine, double at)> routines = new List<(IEnumerator, double)>();

		/// <summary>Runs the routine up to its first yield; a WaitForSeconds holds it for that much scaled time.</summary>
		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((routine, Time.elapsed + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
		internal void wake ()
		{
			foreach (var r in routines.Where(r => Time.elapsed >= r.at - 0.0001).ToList()) {
				routines.Remove(r);
				StartCoroutine(r.routine);
			}
		}
		/// <summary>Calls a method by name, private ones too, as the engine does.</summary>
		internal void call (string method, object value = null)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
		internal override Component copy (GameObject owner)
		{
			MonoBehaviour b = (MonoBehaviour)base.copy(owner);
			b.started = false;
			b.routines = new List<(IEnumerator, double)>();
			return b;
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>A force changes the velocity as one 0.02 s physics step would; the frame loop moves the body by its velocity.</summary>
	public class Rigidbody : Component
	{
		/// <summary>
		/// No gravity acts on a body here, unlike Unity, whose Rigidbody uses gravity by default.
		/// Velocity changes only through AddForce or direct assignment.
		/// </summary>
		public Vector3 velocity;
		public float mass = 1;
		public void AddForce (Vector3 force) { velocity += force * (0.02f / mass); }
		public void AddForce (float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// The torque is ignored here, while in Unity it sets the body spinning.
		/// </summary>
		public void AddTorque (float x, float y, float z) { }
	}

	public class Collider : Component { }

	public class Collision
	{
		public Collider collider;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main { get { return GameObject.scene.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>(); } }
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public void PlayOneShot (AudioClip clip)
		{
			if (!mute)
				Console.WriteLine("sound: " + clip.name);
		}
	}

	public class AudioClip : Object { }
	public class Material : Object { }
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture { }
	public class GUIStyle
	{
		public string name;
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		/// <summary>What this frame's OnGUI drew, in order.</summary>
		public static List<string> shown = new List<string>();
		internal static bool taken;

		public static void DrawTexture (Rect position, Texture image) { shown.Add("[" + image.name + "]"); }
		public static void Label (Rect position, string text, GUIStyle style) { shown.Add("\"" + text + "\""); }
		/// <summary>True in the frame where a tap pressed and released inside the rect ends; the first button under it takes it.</summary>
		public static bool Button (Rect position, string text, GUIStyle style)
		{
			shown.Add("<" + style.name + ">");
			Vector3 min = matrix.MultiplyPoint(new Vector3(position.x, position.y, 0));
			Vector3 max = matrix.MultiplyPoint(new Vector3(position.x + position.width, position.y + position.height, 0));
			Rect r = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
			if (taken || !Input.up || !r.Contains(Input.guiPoint(Input.pressPosition)) || !r.Contains(Input.guiPoint(Input.mousePosition)))
				return false;
			return taken = true;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 0.00001f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode () { return (x, y, z).GetHashCode(); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public override string ToString () { return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})"); }
	}

	/// <summary>A rotation, kept as its Euler angles in degrees and applied z, then x, then y, as the engine does.</summary>
	public struct Quaternion
	{
		/// <summary>
		/// The angles come back exactly as given, so -90 stays -90, while Unity's eulerAngles gives
		/// them again in the 0 to 360 range.
		/// </summary>
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			double a = q.eulerAngles.x * Math.PI / 180, b = q.eulerAngles.y * Math.PI / 180, c = q.eulerAngles.z * Math.PI / 180;
			double x = v.x * Math.Cos(c) - v.y * Math.Sin(c), y = v.x * Math.Sin(c) + v.y * Math.Cos(c), z = v.z;
			double y2 = y * Math.Cos(a) - z * Math.Sin(a), z2 = y * Math.Sin(a) + z * Math.Cos(a);
			return new Vector3((float)(x * Math.Cos(b) + z2 * Math.Sin(b)), (float)y2, (float)(z2 * Math.Cos(b) - x * Math.Sin(b)));
		}
	}

	/// <summary>Translation and scale only: the GUI's use of it has no rotation.</summary>
	public struct Matrix4x4
	{
		Vector3 t, s;
		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1)); } }
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { t = pos, s = s }; }
		public Vector3 MultiplyPoint (Vector3 p) { return new Vector3(p.x * s.x + t.x, p.y * s.y + t.y, p.z * s.z + t.z); }
	}

	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Clamp01 (float t) { return Math.Clamp(t, 0, 1); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static System.Random numbers = new System.Random();
		/// <summary>
		/// Max is never returned here, because NextDouble stays below 1, while Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)numbers.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>The fixed step of one frame, in seconds before the time scale.</summary>
		public const float step = 0.02f;
		public static float timeScale = 1;
		/// <summary>Scaled seconds since the program started.</summary>
		internal static double elapsed;
		/// <summary>
		/// Each frame is a fixed 0.02 s of scaled time here, not Unity's measured frame time.
		/// </summary>
		public static float deltaTime { get { return step * timeScale; } }
	}

	/// <summary>The host sets the mouse and the accelerometer for each frame; the frame loop clears presses, releases and keys after it.</summary>
	public static class Input
	{
		public static Vector3 mousePosition, acceleration, pressPosition;
		public static bool down, held, up;
		public static KeyCode keyUp;
		/// <summary>
		/// The button number is ignored here, so every button shares one state, unlike Unity, which
		/// tracks each button.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return down; }
		public static bool GetMouseButton (int button) { return held; }
		public static bool GetMouseButtonUp (int button) { return up; }
		public static bool GetKeyUp (KeyCode key) { return keyUp == key; }
		internal static Vector2 guiPoint (Vector3 screen) { return new Vector2(screen.x, Screen.height - screen.y); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in memory for this process, while Unity keeps them on disk across runs.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt (string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static string GetString (string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear(); }
	}

	public static class Screen
	{
		public const int width = 1280, height = 800;
	}

	/// <summary>A level load is only asked for here; the host acts on it after the frame.</summary>
	public static class Application
	{
		public static string loadedLevelName;
		public static object requested;
		public static void LoadLevel (int index) { requested = index; }
		public static void LoadLevel (string name) { requested = name; }
	}

	public static class Engine
	{
		/// <summary>One frame: bodies move, then Start once for each new behaviour, Update, the coroutines that are due, LateUpdate and OnGUI.</summary>
		public static void frame ()
		{
			Time.elapsed += Time.deltaTime;
			foreach (Rigidbody body in active<Rigidbody>())
				body.transform.position += body.velocity * Time.deltaTime;
			foreach (MonoBehaviour b in active<MonoBehaviour>().Where(b => b.enabled && !b.started)) {
				b.started = true;
				b.call("Start");
			}
			run(b => b.call("Update"));
			run(b => b.wake());
			run(b => b.call("LateUpdate"));
			GUI.shown.Clear();
			GUI.taken = false;
			run(b => b.call("OnGUI"));
			Input.down = Input.up = false;
			Input.keyUp = KeyCode.None;
		}
		static List<T> active<T> () where T : Component
		{
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();
		}
		static void run (Action<MonoBehaviour> phase)
		{
			foreach (MonoBehaviour b in active<MonoBehaviour>().Where(b => b.enabled && b.started))
				if (b.gameObject != null && b.enabled)
					phase(b);
		}
	}
}
