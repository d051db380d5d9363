// Not Unity's: the small host loop that stands in for the Unity player. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Host {
		public static Dictionary<int, Action> levels = new Dictionary<int, Action>(); // what Application.LoadLevel(n) builds
		public static List<GameObject> scene = new List<GameObject>();
		public static float time; // game time
		internal static List<Routine> routines = new List<Routine>(); // coroutines and invokes
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public string invoke;
			public float due;
		}

		public static void Load(params GameObject[] objects) { // into the scene, then Awake on each behaviour
			scene.AddRange(objects);
			// Only Awake is sent; Unity also calls Start before a behaviour's first Update.
			foreach (var o in objects) foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) b.Call("Awake");
		}

		public static void Run(float seconds) { // in frames of 0.02 s
			for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Frame();
		}

		static void Frame() {
			time += 0.02f * Time.timeScale;
			if (Time.timeScale > 0) Move();
			foreach (var b in Behaviours()) b.Call("Update");
			foreach (var r in routines.ToList()) {
				if (!routines.Contains(r) || r.due > time) continue;
				if (scene.Contains(r.owner.gameObject)) Step(r);
				else routines.Remove(r);
			}
			GUI.drawn.Clear();
			foreach (var b in Behaviours()) b.Call("OnGUI");
		}

		static IEnumerable<MonoBehaviour> Behaviours() { // those still in the scene when their turn comes
			return scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().Where(b => scene.Contains(b.gameObject));
		}

		static void Move() { // rigidbodies by their velocity, then OnTriggerEnter on colliders that begin to overlap
			foreach (var o in scene.Where(o => o.rigidbody != null)) o.transform.position += o.rigidbody.velocity * (0.02f * Time.timeScale);
			var colliders = scene.Select(o => o.collider).Where(c => c != null).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (Overlap(colliders[i], colliders[j]) && !ignored.Contains((colliders[i], colliders[j]))) now.Add((colliders[i], colliders[j]));
				}
			}
			foreach (var (a, b) in now.Except(touching).ToList()) {
				if (!scene.Contains(a.gameObject) || !scene.Contains(b.gameObject)) continue;
				// Any overlap triggers here; Unity sends OnTriggerEnter only when a trigger
				// collider and a rigidbody are involved.
				a.gameObject.SendMessage("OnTriggerEnter", b);
				b.gameObject.SendMessage("OnTriggerEnter", a);
			}
			touching = now;
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}

		internal static void Start(MonoBehaviour owner, IEnumerator body, string invoke) { // runs at once up to its first yield
			var r = new Routine { owner = owner, body = body, invoke = invoke };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) { // WaitForSeconds resumes after its game time, any other yield next frame
			if (r.body.MoveNext()) r.due = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			else routines.Remove(r);
		}
	}
}
