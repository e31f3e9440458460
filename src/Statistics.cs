using UnityEngine;

namespace stat_manager {
	public static class Statistics {

		// Called once at each game over: folds the finished game's counters into lifetime totals.
		public static void UpdateStats(){
			add("nearmiss", player_mover.c_nearmiss);
			add("shortstreak", player_mover.c_shortstreak);
			add("streak", player_mover.c_streak);
			add("lstreak", player_mover.c_lstreak);
			add("superstreak", player_mover.c_superstreak);
			add("megastreak", player_mover.c_megastreak);
			add("ultrastreak", player_mover.c_ultrastreak);
			add("masterstreak", player_mover.c_masterstreak);
			add("omg", player_mover.c_omg);
		}

		static void add(string counter, int count){
			PlayerPrefs.SetInt("stat_"+counter, PlayerPrefs.GetInt("stat_"+counter) + count);
		}
	}
}
