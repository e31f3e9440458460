using UnityEngine;

public class camshake : MonoBehaviour {

	public float duration = 0.3f;
	public float amount = 0.1f;
	private float left;
	private Vector3 rest;

	// Shakes the camera's localPosition with small random offsets, then puts it back.
	public void Shake(){
		if(left <= 0)
			rest = transform.localPosition;
		left = duration;
	}

	void Update() {
		if(left <= 0)
			return;
		left -= Time.deltaTime;
		transform.localPosition = left > 0 ? rest + new Vector3(Random.Range(-amount,amount),Random.Range(-amount,amount),0) : rest;
	}
}
