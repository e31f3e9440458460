using UnityEngine;

public class SpawnManager : MonoBehaviour {

	public static SpawnManager _instance;
	// One pool per kind of obstacle, filled by the scene.
	public GameObject[] circles, cylinders, pistons, capsules, fans, gates, triArcs, sprouts;

	void Awake() {
		_instance = this;
	}

	public GameObject pickupCircle(){ return pickup(circles); }
	public GameObject pickupCylinder(){ return pickup(cylinders); }
	public GameObject pickupPiston(){ return pickup(pistons); }
	public GameObject pickupCapsule(){ return pickup(capsules); }
	public GameObject pickupFan(){ return pickup(fans); }
	public GameObject pickupGate(){ return pickup(gates); }
	public GameObject pickupTriArc(){ return pickup(triArcs); }
	public GameObject pickupSprout(){ return pickup(sprouts); }

	public void ResetPools(){
		foreach(GameObject[] pool in new GameObject[][]{circles, cylinders, pistons, capsules, fans, gates, triArcs, sprouts})
			foreach(GameObject obj in pool)
				obj.SetActive(false);
	}

	// Hands out an inactive object for the caller to place and activate, or null when all are out.
	GameObject pickup(GameObject[] pool){
		foreach(GameObject obj in pool)
			if(!obj.activeSelf)
				return obj;
		return null;
	}
}
