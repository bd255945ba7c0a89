// Stand-in for the Heyzap ads plug-in (Heyzap.HZIncentivizedAd, rewarded videos): Fetch makes one
// ad available, Show puts it on screen and uses it up, and the result reaches the display
// listener only when the viewer finishes or closes it: Finish(bool), called by the host's
// `ad watch|close` or by a test.
using UnityEngine;

namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener (string state, string tag);

		const string defaultTag = "default";
		static bool available, showing;
		static AdDisplayListener displayListener;

		public static void Fetch () {
			if (!available) {
				available = true;
				Debug.Log("Heyzap: rewarded video fetched");
			}
		}

		public static bool IsAvailable () {
			return available;
		}

		public static void Show () {
			if (!available || showing) {
				Debug.Log("Heyzap: no rewarded video to show");
				return;
			}
			available = false;
			showing = true;
			Debug.Log("Heyzap: rewarded video on screen until the viewer finishes or closes it");
		}

		public static void SetDisplayListener (AdDisplayListener listener) {
			displayListener = listener;
		}

		/// <summary>The viewer watches the ad on screen to the end (true) or closes it early (false);
		/// the display listener then gets the result.</summary>
		public static void Finish (bool watchedToEnd) {
			if (!showing) {
				Debug.Log("Heyzap: no rewarded video on screen");
				return;
			}
			showing = false;
			string state = watchedToEnd ? "incentivized_result_complete" : "incentivized_result_incomplete";
			Debug.Log("Heyzap: " + state);
			if (displayListener != null) {
				displayListener(state, defaultTag);
			}
		}

		internal static void Reset () {
			available = showing = false;
			displayListener = null;
		}
	}
}
