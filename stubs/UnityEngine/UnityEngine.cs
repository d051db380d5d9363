// A plain stand-in for the Unity engine, which can't be had here: only the members that src/ calls,
// doing their work on the frames of Host (Host.cs), which is not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public void Normalize() {
			float m = magnitude;
			this = m > 1e-5f ? this * (1 / m) : new Vector3();
		}
		/// <summary>
		/// Unity returns 0 when either vector is near zero; here the division gives NaN.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to) { // in degrees
			double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / (from.magnitude * to.magnitude);
			return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Object {
		public string name;

		public static Object Instantiate(Object original) {
			return Instantiate(original, ((GameObject)original).transform.position, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var o = (GameObject)original;
			var clone = new GameObject(o.name + "(Clone)") { tag = o.tag };
			clone.components = o.components.Select(c => c.Clone(clone)).ToList();
			clone.transform.position = position;
			Host.Load(clone);
			return clone;
		}

		/// <summary>
		/// Removes a GameObject from the scene at once, where Unity waits until the end of the
		/// frame; a component passed here is not removed, unlike Unity, which removes it.
		/// </summary>
		public static void Destroy(Object obj) {
			Host.scene.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object {
		public string tag;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public static GameObject Find(string name) {
			return Host.scene.Find(o => o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.scene.FindAll(o => o.tag == tag).ToArray();
		}

		public void SendMessage(string methodName, object value) { // calls the method on each behaviour, private too
			// A missing method is passed over silently, whereas Unity's SendMessage by default
			// logs an error when no receiver is found.
			foreach (var b in components.OfType<MonoBehaviour>()) b.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }

		internal Component Clone(GameObject owner) {
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		Vector3 eulerAngles;

		public void Rotate(Vector3 eulers) {
			eulerAngles = eulerAngles + eulers;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 position { get { return transform.position; } }
	}

	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1); // a box around the position
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUIStyle { }

	public class Camera : Component {
		// looks straight down with a 60° vertical field of view; screen up is world +z
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float unit = 2 * position.z * (float)Math.Tan(Math.PI / 6) / Screen.height; // world units a pixel at that depth
			var eye = transform.position;
			// Ignores the camera's rotation and field of view, which Unity's ScreenToWorldPoint
			// takes from the camera.
			return new Vector3(eye.x + (position.x - Screen.width / 2f) * unit, eye.y - position.z, eye.z + (position.y - Screen.height / 2f) * unit);
		}
	}

	public class MonoBehaviour : Component {

		public void StartCoroutine(IEnumerator routine) {
			Host.Start(this, routine, null);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Host.Start(this, Repeat(methodName, time, repeatRate), methodName);
		}

		public void CancelInvoke(string methodName) {
			Host.routines.RemoveAll(r => r.owner == this && r.invoke == methodName);
		}

		public static void print(object message) {
			Console.Error.WriteLine(message);
		}

		IEnumerator Repeat(string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds(time);
			while (true) {
				Call(methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}

		internal void Call(string methodName, params object[] args) { // a routine that it returns is started
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) StartCoroutine(routine);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1;
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class Input { // the state that the host sets
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static bool[] mouseButtons = new bool[3];
		public static Vector3 mousePosition;

		/// <summary>
		/// Returns the value the host set with no smoothing, unlike Unity's GetAxis, which eases
		/// keyboard input toward its target.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.GetValueOrDefault(axisName); }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + random.Next(0x1000001) / (float)0x1000000 * (max - min); }

		public static Vector2 insideUnitCircle { get {
			double r = Math.Sqrt(random.NextDouble()), angle = random.NextDouble() * 2 * Math.PI;
			return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
		} }
	}

	public static class Physics {
		public static void IgnoreCollision(Collider collider1, Collider collider2) {
			Host.ignored.Add((collider1, collider2));
			Host.ignored.Add((collider2, collider1));
		}
	}

	public static class GUI { // records what the frame drew
		public static List<string> drawn = new List<string>();

		public static void Box(Rect position, string text) { drawn.Add(text); }
		public static void Box(Rect position, string text, GUIStyle style) { drawn.Add(text); }

		public static bool Button(Rect position, string text) { // GUI y runs down from the top, Input y up from the bottom
			drawn.Add(text + " button: mouse at " + (position.x + position.width / 2) + " " + (Screen.height - position.y - position.height / 2));
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			// True on every frame the mouse is held over the button, where Unity's GUI.Button is
			// true once, on the click.
			return Input.mouseButtons[0] && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}
	}

	public static class Application {
		public static void LoadLevel(int index) { // empties the scene and builds level index
			Host.scene.Clear();
			Host.routines.Clear();
			if (Host.levels.TryGetValue(index, out var build)) build();
		}

		public static void Quit() { Environment.Exit(0); }
	}
}
