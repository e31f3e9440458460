using UnityEngine;

public class start_game : MonoBehaviour {

	public static start_game _instance;
	public bool moveInMenuScene;
	public bool primetap;

	void Awake() {
		_instance = this;
	}

	// The first tap starts the run; player_mover's gameplay branch waits for primetap.
	void Update() {
		if(!primetap && Input.GetMouseButtonDown(0)){
			primetap = true;
			player_mover.PlayerMover.playa();
		}
	}
}
