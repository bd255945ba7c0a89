using UnityEngine;

/// <summary>
/// Reports achievement progress to the signed-in platform. Static, so it works before any manager
/// has woken up (Character.Awake unlocks one).
/// </summary>
public static class Achievements {

	public static void Unlock (string achievementId, string log = null, float progress = 100f) {
		// An UnlockAchievement left without an id reports nothing.
		if (string.IsNullOrEmpty(achievementId)) {
			return;
		}

		if (log != null) {
			Debug.Log("<color=#FF00B8FF><b>Achievement: " + log + "</b></color>");
		}

		Social.ReportProgress(achievementId, progress, (bool success) => { });
	}
}
