// Stand-in for the iTween tweening library: each tween is a component on its target, stepped every frame
// on scaled time, or on unscaled time where "ignoretimescale" is true, and removed when it ends.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	float time, delay, elapsed;
	bool ignoreTimeScale;
	Action<float> apply;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void AudioTo(GameObject target, Hashtable args) {
		AudioSource audio = target.GetComponent<AudioSource>();
		float volume = audio.volume, pitch = audio.pitch;
		float toVolume = Get(args, "volume", volume), toPitch = Get(args, "pitch", pitch);
		Add(target, args, k => { audio.volume = Mathf.Lerp(volume, toVolume, k); audio.pitch = Mathf.Lerp(pitch, toPitch, k); });
	}

	// Fades the target's CanvasGroup.
	public static void FadeTo(GameObject target, Hashtable args) {
		CanvasGroup group = target.GetComponent<CanvasGroup>();
		float alpha = group.alpha, toAlpha = Get(args, "alpha", alpha);
		Add(target, args, k => group.alpha = Mathf.Lerp(alpha, toAlpha, k));
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		Transform t = target.transform;
		Vector3 from = t.position;
		Add(target, Hash("time", time), k => t.position = from + (position - from) * k);
	}

	static float Get(Hashtable args, string key, float fallback) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static void Add(GameObject target, Hashtable args, Action<float> apply) {
		iTween tween = target.AddComponent<iTween>();
		tween.time = Get(args, "time", 1f);
		tween.delay = Get(args, "delay", 0f);
		tween.ignoreTimeScale = args["ignoretimescale"] is true;
		tween.apply = apply;
	}

	void Update() {
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		// Progress is linear and any "easetype" is ignored; iTween itself eases, by default with
		// easeOutExpo.
		float k = time > 0 ? Math.Min((elapsed - delay) / time, 1f) : 1f;
		apply(k);
		if (k >= 1f) Destroy(this);
	}
}
