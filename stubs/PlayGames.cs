// Stand-in for the Google Play Games plug-in (GooglePlayGames: PlayGamesPlatform, its Events and
// Quests clients) and the engine's social API it serves (UnityEngine.Social,
// UnityEngine.SocialPlatforms). One local player who signs in; while signed in, achievement
// progress, leaderboard scores and event counts are kept (readable by tests) and the UI calls
// print them. Quests are added by the host or a test (AddQuest) with JSON reward data.
// Social and PlayGamesPlatform share one state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate (Action<bool> callback);
	}

	/// <summary>Only named as a type in src.</summary>
	public interface IAchievement { }
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get { return GooglePlayGames.PlayGamesPlatform.Instance.localUser; } }

		public static void LoadUsers (string[] userIDs, Action<IUserProfile[]> callback) {
			GooglePlayGames.PlayGamesPlatform.Instance.LoadUsers(userIDs, callback);
		}

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore (long score, string board, Action<bool> callback) {
			GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI () {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI () {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEventsClient
	{
		void IncrementEvent (string eventId, uint stepsToIncrement);
	}
}

namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestUiResult { UserRequestsQuestAcceptance, UserRequestsMilestoneClaiming }
	public enum QuestAcceptStatus { Success }
	public enum QuestClaimMilestoneStatus { Success, MilestoneAlreadyClaimed, MilestoneClaimFailed }

	public interface IQuest
	{
		IQuestMilestone Milestone { get; }
	}

	public interface IQuestMilestone
	{
		byte[] CompletionRewardData { get; }
	}

	public interface IQuestsClient
	{
		void ShowAllQuestsUI (Action<QuestUiResult, IQuest, IQuestMilestone> callback);
		void Accept (IQuest quest, Action<QuestAcceptStatus, IQuest> callback);
		void ClaimMilestone (IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance = new PlayGamesPlatform();
		public static PlayGamesPlatform Instance { get { return instance; } }

		// The kept state, readable by tests: best progress per achievement (percent), best score
		// per leaderboard, summed steps per event, and the quests in the order they were added.
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, ulong> eventCounts = new Dictionary<string, ulong>();
		public readonly List<Quest> quests = new List<Quest>();

		internal readonly LocalUser localUser;
		public IEventsClient Events { get; private set; }
		public IQuestsClient Quests { get; private set; }

		PlayGamesPlatform () {
			localUser = new LocalUser();
			Events = new EventsClient(this);
			Quests = new QuestsClient(this);
		}

		internal static void Reset () {
			instance = new PlayGamesPlatform();
		}

		public bool IsAuthenticated () {
			return localUser.authenticated;
		}

		/// <summary>The host or a test adds a quest; its milestone's reward data is the JSON's UTF-8 bytes.</summary>
		public Quest AddQuest (string name, string rewardJson) {
			Quest quest = new Quest(name, Encoding.UTF8.GetBytes(rewardJson));
			quests.Add(quest);
			Debug.Log("Play Games: quest added: " + name + " " + rewardJson);
			return quest;
		}

		bool SignedIn (string what) {
			if (!localUser.authenticated) {
				Debug.Log("Play Games: not signed in, " + what + " not reported");
			}
			return localUser.authenticated;
		}

		internal void LoadUsers (string[] userIDs, Action<IUserProfile[]> callback) {
			IUserProfile[] profiles = new IUserProfile[userIDs.Length];
			for (int i = 0; i < userIDs.Length; i++) {
				// In this stub, any id other than the local player's gets a profile named by the
				// id itself, while Play Games looks each player up.
				profiles[i] = userIDs[i] == localUser.id ? (IUserProfile)localUser : new Profile(userIDs[i], userIDs[i]);
			}
			callback(profiles);
		}

		internal void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			bool ok = SignedIn("achievement " + achievementID);
			if (ok) {
				double best;
				achievements[achievementID] = achievements.TryGetValue(achievementID, out best) ? Math.Max(best, progress) : progress;
				Debug.Log("Play Games: achievement " + achievementID + " at " + Percent(achievements[achievementID]));
			}
			if (callback != null) { callback(ok); }
		}

		internal void ReportScore (long score, string board, Action<bool> callback) {
			bool ok = SignedIn("score on " + board);
			if (ok) {
				long best;
				scores[board] = scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
				Debug.Log("Play Games: score " + score + " on leaderboard " + board);
			}
			if (callback != null) { callback(ok); }
		}

		/// <summary>
		/// No screen opens in this stub: the achievements, like the leaderboards below, are only
		/// written to the log, unlike Play Games, which shows its own UI.
		/// </summary>
		internal void ShowAchievementsUI () {
			if (!SignedIn("achievements UI")) { return; }
			Debug.Log("Play Games achievements: " + (achievements.Count == 0 ? "none reported" : achievements.Count + " reported"));
			foreach (KeyValuePair<string, double> pair in achievements) {
				Debug.Log("  " + pair.Key + ": " + Percent(pair.Value) + (pair.Value >= 100 ? " unlocked" : ""));
			}
		}

		internal void ShowLeaderboardUI () {
			if (!SignedIn("leaderboards UI")) { return; }
			Debug.Log("Play Games leaderboards: " + (scores.Count == 0 ? "no scores reported" : scores.Count + " with scores"));
			foreach (KeyValuePair<string, long> pair in scores) {
				Debug.Log("  " + pair.Key + ": " + pair.Value + " (" + localUser.userName + ")");
			}
		}

		static string Percent (double progress) {
			return progress.ToString("0.##", CultureInfo.InvariantCulture) + "%";
		}

		class Profile : IUserProfile
		{
			public string userName { get; private set; }
			public string id { get; private set; }

			public Profile (string id, string userName) {
				this.id = id;
				this.userName = userName;
			}
		}

		internal class LocalUser : ILocalUser
		{
			/// <summary>
			/// The name and id are fixed in this stub, while Play Games gives the signed-in
			/// account's own.
			/// </summary>
			public string userName { get { return "Player"; } }
			public string id { get { return "local_player"; } }
			public bool authenticated;

			/// <summary>
			/// Sign-in always succeeds at once and with no dialog in this stub, unlike Play Games,
			/// where it can fail or be cancelled and the callback then gets false.
			/// </summary>
			public void Authenticate (Action<bool> callback) {
				authenticated = true;
				Debug.Log("Play Games: " + userName + " signed in");
				callback(true);
			}
		}

		public class Quest : IQuest, IQuestMilestone
		{
			public string Name { get; private set; }
			public bool accepted, claimed;
			public byte[] CompletionRewardData { get; private set; }
			public IQuestMilestone Milestone { get { return this; } }

			internal Quest (string name, byte[] completionRewardData) {
				Name = name;
				CompletionRewardData = completionRewardData;
			}
		}

		class EventsClient : IEventsClient
		{
			readonly PlayGamesPlatform platform;

			public EventsClient (PlayGamesPlatform platform) {
				this.platform = platform;
			}

			public void IncrementEvent (string eventId, uint stepsToIncrement) {
				if (!platform.localUser.authenticated) { return; }
				ulong count;
				platform.eventCounts.TryGetValue(eventId, out count);
				platform.eventCounts[eventId] = count + stepsToIncrement;
			}
		}

		class QuestsClient : IQuestsClient
		{
			readonly PlayGamesPlatform platform;

			public QuestsClient (PlayGamesPlatform platform) {
				this.platform = platform;
			}

			/// <summary>Prints the quests; the viewer picks the first quest not accepted yet, else
			/// the first accepted one whose milestone is unclaimed; with neither, no answer.</summary>
			public void ShowAllQuestsUI (Action<QuestUiResult, IQuest, IQuestMilestone> callback) {
				if (!platform.SignedIn("quests UI")) { return; }
				Debug.Log("Play Games quests: " + (platform.quests.Count == 0 ? "none" : platform.quests.Count + " added"));
				foreach (Quest quest in platform.quests) {
					Debug.Log("  " + quest.Name + ": " + (quest.claimed ? "claimed" : quest.accepted ? "accepted" : "open"));
				}
				Quest toAccept = platform.quests.Find(q => !q.accepted);
				if (toAccept != null) {
					callback(QuestUiResult.UserRequestsQuestAcceptance, toAccept, toAccept.Milestone);
					return;
				}
				Quest toClaim = platform.quests.Find(q => !q.claimed);
				if (toClaim != null) {
					callback(QuestUiResult.UserRequestsMilestoneClaiming, toClaim, toClaim.Milestone);
				}
			}

			/// <summary>
			/// In this stub, acceptance always succeeds with no sign-in check, while Play Games can
			/// report a failure.
			/// </summary>
			public void Accept (IQuest quest, Action<QuestAcceptStatus, IQuest> callback) {
				Quest q = (Quest)quest;
				q.accepted = true;
				Debug.Log("Play Games: quest accepted: " + q.Name);
				callback(QuestAcceptStatus.Success, q);
			}

			public void ClaimMilestone (IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback) {
				Quest q = (Quest)milestone;
				QuestClaimMilestoneStatus status = q.claimed ? QuestClaimMilestoneStatus.MilestoneAlreadyClaimed
					: !q.accepted ? QuestClaimMilestoneStatus.MilestoneClaimFailed : QuestClaimMilestoneStatus.Success;
				if (status == QuestClaimMilestoneStatus.Success) { q.claimed = true; }
				Debug.Log("Play Games: milestone of " + q.Name + ": " + status);
				callback(status, q, q);
			}
		}
	}
}
