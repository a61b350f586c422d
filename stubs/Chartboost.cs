// Stand-in for the Chartboost ad network: once created it caches an interstitial at once, shows
// it (printed) and closes a visible one on Back. No ad is fetched or drawn.
using UnityEngine;

namespace ChartboostSDK
{
	public static class Chartboost {
		static bool created, cached, visible;

		internal static void Reset() {
			created = cached = visible = false;
		}

		public static void Create() {
			created = true;
		}

		public static void cacheInterstitial(string location) {
			cached = created;
		}

		public static bool hasInterstitial(string location) {
			return cached;
		}

		public static void showInterstitial(string location) {
			if (!cached) return;
			cached = false;
			visible = true;
			Debug.Log("[ads] interstitial shown at " + location);
		}

		/// <summary>Closes a visible ad and says whether there was one.</summary>
		public static bool onBackPressed() {
			bool was = visible;
			visible = false;
			if (was) Debug.Log("[ads] interstitial closed");
			return was;
		}
	}
}
