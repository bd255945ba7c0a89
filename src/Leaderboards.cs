using UnityEngine;

/// <summary>
/// Leaderboard ids (placeholders, to be replaced by the console's ids) and score submission.
/// </summary>
public static class Leaderboards {

	public const string levels = "LEADERBOARD_LEVELS_ID";
	public const string bandits = "LEADERBOARD_BANDITS_ID";

	public static void SubmitScore (string leaderboardId, int score) {
		Social.ReportScore(score, leaderboardId, (bool success) => {
			if (success) {
				Debug.Log("<color=teal>Score " + score + " submitted to " + leaderboardId + "</color>");
			} else {
				Debug.Log("<color=teal>Failed to submit score to " + leaderboardId + "</color>");
			}
		});
	}
}
