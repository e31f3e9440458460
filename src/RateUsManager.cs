using UnityEngine;

namespace rate_dialog_manager {
	public class RateUsManager : MonoBehaviour {

		public static RateUsManager _instance;
		public GameObject panel;

		void Awake() {
			_instance = this;
		}

		public static void show_RateUs(){
			_instance.panel.SetActive(true);
		}

		// The dialog's rate button: once rated, Start asks no more.
		public void rate(){
			PlayerPrefs.SetInt("rated",1);
			panel.SetActive(false);
		}
	}
}
