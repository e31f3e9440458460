// Stand-in for the Unity engine (UnityEngine): the values, game objects and components that src/,
// example/ and tests/ call, written from those callers. Unity is not on these machines (README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		// Rotates about z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z) { return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1); }
		static Quaternion Axis(float degrees, float ax, float ay, float az) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		// The upper bound is excluded.
		public static int Range(int min, int max) { return rng.Next(min, max); }
		// Both bounds are included.
		public static float Range(float min, float max) { return min + (max - min) * rng.Next(16777217) / 16777216f; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in memory for the process, so values outlive a scene load.
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key) { return values.GetValueOrDefault(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	// Set by Engine.Frame: time and deltaTime are scaled by timeScale, realtimeSinceStartup is not.
	public static class Time {
		public static float timeScale = 1f;
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static int frameCount;
	}

	public enum KeyCode { Escape, Mouse0 }

	// Set by Engine.Frame from what the host says is held or pressed.
	public static class Input {
		internal static bool held, down, escape;
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape ? escape : down; }
	}

	public static class Application {
		// Read by the host, whose loop ends.
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }
	}

	public static class GL {
		// There is no renderer here, so there is nothing to clear.
		public static void ClearWithSkybox(bool clearDepth, Camera camera) { }
	}

	public class GameObject {
		// The live objects of the loaded scene; a scene load clears them.
		internal static List<GameObject> live = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			live.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T found) return found;
			return default;
		}

		// This object first, then its children.
		public T GetComponentInChildren<T>() {
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (GameObject g in live) {
				if (g.transform.parent != transform) continue;
				T found = g.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return live.Find(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return live.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component {
		public GameObject gameObject;
		public bool enabled = true;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	// Position only: a parent's rotation and scale do not carry over to its children here.
	public class Transform : Component {
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);

		// Setting the parent keeps the world position, so the child moves with its parent from then on.
		public Transform parent {
			get { return parentTransform; }
			set { Vector3 world = position; parentTransform = value; position = world; }
		}
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Runs the routine at once up to its first yield; Engine.Frame resumes it.
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) {
			Coroutine c = new Coroutine(routine);
			if (!c.done) Coroutine.running.Add(c);
			return c;
		}
		public static void print(object message) { Debug.Log(message); }
		public static void Destroy(Component component) { component.gameObject.components.Remove(component); }
	}

	public class Camera : Component {
		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}
}
