using System.Collections;
using UnityEngine;

public static class CoroutineUtil {

	// Waits on unscaled time, so it goes on while timeScale is 0.
	public static IEnumerator WaitForRealSeconds(float seconds){
		float end = Time.realtimeSinceStartup + seconds;
		while(Time.realtimeSinceStartup < end)
			yield return null;
	}
}
