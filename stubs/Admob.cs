// Stand-in for the ad network's interstitials, which cannot be had here: it loads one ad on request,
// shows it once, and prints each step. It never reads or sets the "purchaseNOADS" flag.
using System;

namespace AdManager {
	public static class Admob {
		static bool loaded;

		public static void RequestInterstitial() {
			loaded = true;
			Console.WriteLine("Ads: interstitial requested and loaded");
		}

		public static void ShowInterstitial() {
			Console.WriteLine(loaded ? "Ads: interstitial shown" : "Ads: no interstitial loaded to show");
			loaded = false;
		}
	}
}
