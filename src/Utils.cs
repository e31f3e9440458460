using UnityEngine;

namespace Unity.Lang {
	public static class Utils {

		// Reads a stored value, such as the "purchaseNOADS" flag that nothing in this project sets.
		public static int GetInt(string key){
			return PlayerPrefs.GetInt(key);
		}
	}
}
