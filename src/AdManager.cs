using UnityEngine;
using Heyzap;

/// <summary>
/// Rewarded videos over Heyzap. The caller of ShowRewardedVideo sets the display listener that
/// hands out the reward.
/// </summary>
public static class AdManager {

	public static bool isRewardVideoAvailable () {
		return HZIncentivizedAd.IsAvailable();
	}

	public static void LoadRewardVideo () {
		Debug.Log("<color=yellow>Loading rewarded video</color>");
		HZIncentivizedAd.Fetch();
	}

	public static void ShowRewardedVideo () {
		Debug.Log("<color=yellow>Showing rewarded video</color>");
		HZIncentivizedAd.Show();
	}
}
