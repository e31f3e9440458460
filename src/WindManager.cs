using UnityEngine;

namespace WindGenerator_cartoon {
	// Sits on the wind effect's sprite.
	public class WindManager : MonoBehaviour {

		public static WindManager _instance;

		void Awake() {
			_instance = this;
		}

		// Sets the wind effect's alpha to opacity/255.
		public static void UpdateOpacity(int opacity){
			SpriteRenderer wind = _instance.GetComponent<SpriteRenderer>();
			Color color = wind.color;
			color.a = opacity/255f;
			wind.color = color;
		}
	}
}
