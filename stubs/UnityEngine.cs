// Stands in for the Unity engine, which can't be had here: the members the game's scripts call,
// doing what Unity does for them, and Engine, the host's side that Unity keeps to itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class GameObject {
		public string name, tag = "Untagged";
		public Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject (string name, params Type[] types) {
			this.name = name;
			transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in types) if (!t.IsSubclassOf(typeof(Transform))) AddComponent(t);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public void SetActive (bool value) { activeSelf = value; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }
		public T GetComponent<T> () { return GetComponents<T>().FirstOrDefault(); }
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SendMessage (string methodName) {
			bool received = false;
			foreach (Component c in GetComponents<Component>()) received |= Engine.Send(c, methodName);
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name) { return Engine.objects.Find(o => o.activeSelf && o.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.Find(o => o.activeSelf && o.tag == tag); }
		public override string ToString () { return name; }
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (string methodName) { StartCoroutine(methodName, null); }

		public void StartCoroutine (string methodName, object value) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { routine = routine };
			Engine.routines.Add(r);
			Engine.Advance(r);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static int frame;

		internal class Routine {
			public IEnumerator routine;
			public float until;
			public int frame;
		}

		public static void Register (int buildIndex, Action build) { scenes[buildIndex] = build; }

		public static void Step (float seconds) {
			frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Live()) if (!b.started) { b.started = true; Send(b, "Start"); }
			foreach (Behaviour b in Live()) Send(b, "Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < frame && Time.time >= r.until) Advance(r);
		}

		public static void Contact (string message, GameObject a, GameObject b) {
			foreach (GameObject[] pair in new[] { new[] { a, b }, new[] { b, a } })
				foreach (Component c in pair[0].GetComponents<Component>())
					Send(c, message, message == "OnCollisionEnter" ? new Collision { gameObject = pair[1] } : pair[1].collider);
		}

		static IEnumerable<Behaviour> Live () {
			return objects.ToArray().SelectMany(o => o.GetComponents<Behaviour>()).Where(b => b.enabled && b.gameObject.activeSelf);
		}

		internal static void Advance (Routine r) {
			try {
				if (!r.routine.MoveNext()) { routines.Remove(r); return; }
			} catch (Exception e) {
				routines.Remove(r);
				Debug.Log(e);
				return;
			}
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.frame = wait == null ? frame : -1;
			r.until = wait == null ? 0 : Time.time + wait.seconds;
		}

		internal static bool Send (object target, string method, params object[] args) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null) return false;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
			return true;
		}
	}

	public static class Application {
		public static int loadedLevel { get; private set; }

		public static void LoadLevel (int index) {
			Engine.objects.Clear();
			Engine.routines.Clear();
			loadedLevel = index;
			Engine.scenes[index]();
			foreach (GameObject o in Engine.objects.ToArray())
				if (o.activeSelf) foreach (Component c in o.GetComponents<Component>()) Engine.Send(c, "Awake");
		}

		/// <summary>
		/// Only prints the address, where Unity would open it in the system's browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine("Opened " + url); }
	}

	public static class Time {
		public static float deltaTime, unscaledDeltaTime, time, timeScale = 1;
	}

	/// <summary>
	/// Kept as key=value lines in PlayerPrefs.txt in the working directory and rewritten on every
	/// Set, where Unity keeps preferences in platform storage and writes them on Save or on quit.
	/// </summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get { return prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>(); }
		}

		static string Get (string key, object defaultValue) {
			return Prefs.TryGetValue(key, out string value) ? value : Convert.ToString(defaultValue, CultureInfo.InvariantCulture);
		}

		static void Set (string key, object value) {
			Prefs[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt (string key, int defaultValue = 0) { return int.Parse(Get(key, defaultValue)); }
		public static float GetFloat (string key) { return float.Parse(Get(key, 0), CultureInfo.InvariantCulture); }
		public static string GetString (string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt (string key, int value) { Set(key, value); }
		public static void SetFloat (string key, float value) { Set(key, value); }
		public static void SetString (string key, string value) { Set(key, value); }

		public static void DeleteAll () {
			Prefs.Clear();
			File.Delete(file);
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine(message); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString () { return FormattableString.Invariant($"({x}, {y}, {z})"); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion Euler (float x, float y, float z) {
			return Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);
		}

		static Quaternion Turn (float ax, float ay, float az, float degrees) {
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public override string ToString () { return FormattableString.Invariant($"({x}, {y}, {z}, {w})"); }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		// Pitch, yaw, roll in degrees; looking straight up or down, the turn is all yaw.
		public Vector3 eulerAngles { get {
			// Angles come out from -180 to 180 (pitch -90 to 90), where Unity's eulerAngles gives
			// 0 to 360, so a pitch of -30 here is 330 in Unity.
			Quaternion q = rotation;
			double sx = 2 * (q.w * q.x - q.y * q.z), d = 180 / Math.PI;
			if (Math.Abs(sx) > 0.9999)
				return new Vector3(Math.Sign(sx) * 90, (float)(Math.Atan2(2 * (q.w * q.y - q.x * q.z), 1 - 2 * (q.y * q.y + q.z * q.z)) * d), 0);
			return new Vector3((float)(Math.Asin(sx) * d), (float)(Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y)) * d), (float)(Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z)) * d));
		} }

		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			rotation = Quaternion.Euler((float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public class RectTransform : Transform {
		/// <summary>
		/// Here a plain field, apart from position and found only on RectTransform, while Unity has
		/// localPosition on every Transform and ties it to position.
		/// </summary>
		public Vector3 localPosition;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collider : Behaviour { }

	public class Collision {
		public GameObject gameObject;
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Prints a line instead of playing a clip.
		/// </summary>
		public void Play () { Console.WriteLine(gameObject.name + "'s sound played"); }
	}

	public class AudioListener : Behaviour { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent (Type type) { this.type = type; }
	}
}

namespace UnityEngine.UI {

	public class Image : Behaviour {
		/// <summary>
		/// Not clamped here; Unity keeps fillAmount between 0 and 1.
		/// </summary>
		public float fillAmount = 1;
	}

	public class Slider : Behaviour {
		/// <summary>
		/// A plain property: unlike Unity's Slider, it neither clamps to its range nor raises an
		/// event when set.
		/// </summary>
		public float value { get; set; }
		public float maxValue = 1;
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
