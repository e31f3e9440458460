// Stand-in for Unity's player loop, scene loading and coroutines, with the few calls that the host
// (example/, and the tests as it does) makes: load a scene, run a frame, deliver a collision.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static float step = 1f / 60f;
		internal static string pending;
		static double time, realtime;
		static bool wasHeld;

		// Drops the live objects, runs the scene's builder, which sets the fields, then Awake.
		public static void Load(string scene) {
			GameObject.live.Clear();
			Coroutine.running.Clear();
			SceneManagement.SceneManager.builders[scene]();
			foreach (MonoBehaviour b in Behaviours())
				if (b.gameObject.activeInHierarchy) Call(b, "Awake");
		}

		// One frame of the fixed step: Start before the first Update, Update for active objects (also
		// while timeScale is 0), then the coroutines, then a scene load asked for in the frame.
		public static void Frame(bool held = false, bool escape = false) {
			Time.frameCount++;
			realtime += step;
			time += step * Time.timeScale;
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			Time.realtimeSinceStartup = (float)realtime;
			Time.time = (float)time;
			Input.down = held && !wasHeld;
			Input.held = wasHeld = held;
			Input.escape = escape;
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
				if (b.gameObject.activeInHierarchy && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in all)
				if (b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (Coroutine c in Coroutine.running.ToArray()) c.Step();
			Coroutine.running.RemoveAll(c => c.done);
			if (pending != null) {
				string scene = pending;
				pending = null;
				Load(scene);
			}
		}

		// Reaches OnCollisionEnter2D by name, only while the receiver's collider is enabled.
		public static void Collide(GameObject receiver, GameObject other) {
			PolygonCollider2D collider = receiver.GetComponent<PolygonCollider2D>();
			if (collider == null || !collider.enabled) return;
			foreach (Component c in receiver.components.ToArray())
				if (c is MonoBehaviour b) Call(b, "OnCollisionEnter2D", new Collision2D(other));
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.live)
				foreach (Component c in g.components)
					if (c is MonoBehaviour b) all.Add(b);
			return all;
		}

		static void Call(MonoBehaviour b, string message, params object[] args) {
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(b, args);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Resumes after null or a number on the next frame, after WaitForSeconds once that much scaled time
	// has passed, and after a yielded IEnumerator once that one ends.
	public class Coroutine {
		internal static List<Coroutine> running = new List<Coroutine>();
		Stack<IEnumerator> routines = new Stack<IEnumerator>();
		int frame;
		float until;

		internal Coroutine(IEnumerator routine) {
			routines.Push(routine);
			Run();
		}

		internal bool done { get { return routines.Count == 0; } }

		internal void Step() {
			if (Time.frameCount > frame && Time.time >= until) Run();
		}

		void Run() {
			while (routines.Count > 0) {
				IEnumerator top = routines.Peek();
				if (!top.MoveNext()) {
					routines.Pop();
					continue;
				}
				if (top.Current is IEnumerator inner) {
					routines.Push(inner);
					continue;
				}
				frame = Time.frameCount;
				until = top.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
				return;
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		internal static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		static Dictionary<int, string> names = new Dictionary<int, string>();

		// The host registers each scene's builder under its name and build index.
		public static void Add(int buildIndex, string name, System.Action build) {
			names[buildIndex] = name;
			builders[name] = build;
		}
		// The scene loads at the end of the frame.
		public static void LoadScene(string name) { Engine.pending = name; }
		public static void LoadScene(int buildIndex) { LoadScene(names[buildIndex]); }
	}
}
