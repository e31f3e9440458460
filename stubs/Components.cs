// Stand-in for Unity's components (UnityEngine and UnityEngine.UI) that the game drives: they keep what
// they are told, for the host and the tests to read. There is no renderer, physics or sound here.
using System.Collections.Generic;

namespace UnityEngine {

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public class Animator : Component {
		public AnimatorUpdateMode updateMode;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.GetValueOrDefault(name); }
	}

	public class Animation : Component {
		public string clip;
		public void Play(string animation) { clip = animation; }
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class PolygonCollider2D : Component { }

	public class SpriteRenderer : Component {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class TrailRenderer : Component {
		public float time, endWidth;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class AudioClip {
		public string name;
		public AudioClip(string name) { this.name = name; }
	}

	// Prints what it would play.
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = true; Debug.Log("music: " + clip.name); }
		public void UnPause() { isPlaying = true; }
		public void PlayOneShot(AudioClip sound) { Debug.Log("sound: " + sound.name); }
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	public class Collision2D {
		public GameObject gameObject;
		public Collision2D(GameObject other) { gameObject = other; }
	}

	public struct ContactPoint2D { }
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = string.Empty;
	}
}
