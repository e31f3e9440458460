/*
 * Plays the game's one-shot sounds: Awake stores the instance in the static sfx, and each play
 * method sends its one clip to the shared source, which the scene fills with clips by reflection.
 */
using UnityEngine;

public class sfx_controller : MonoBehaviour {

	/// <summary>
	/// Holds the last sfx_controller to run Awake; calls through it before then meet null.
	/// </summary>
	public static sfx_controller sfx;
	public AudioSource source;
	public AudioClip boardrise, shortstreak, streak, longstreak, superstreak, megastreak, ultrastreak, masterstreak, omgstreak, death;

	void Awake() {
		sfx = this;
	}

	public void playboardrise(){ source.PlayOneShot(boardrise); }
	public void playshortstreak(){ source.PlayOneShot(shortstreak); }
	public void playstreak(){ source.PlayOneShot(streak); }
	public void playlongstreak(){ source.PlayOneShot(longstreak); }
	public void playsuperstreak(){ source.PlayOneShot(superstreak); }
	public void playmegastreak(){ source.PlayOneShot(megastreak); }
	public void playultrastreak(){ source.PlayOneShot(ultrastreak); }
	public void playmasterstreak(){ source.PlayOneShot(masterstreak); }
	public void playomgstreak(){ source.PlayOneShot(omgstreak); }
	public void play_death(){ source.PlayOneShot(death); }
}
