// Stand-in support (namespace StandIn, not part of any plug-in): one call that puts every plug-in
// stand-in in stubs/ back to its first state (signed out, no ad, no store, no recording, no
// notifications), for a fresh start or between tests.
namespace StandIn
{
	public static class PlugIns
	{
		public static void Reset () {
			GooglePlayGames.PlayGamesPlatform.Reset();
			Heyzap.HZIncentivizedAd.Reset();
			UnityEngine.Purchasing.UnityPurchasing.Reset();
			Everyplay.Reset();
			Assets.SimpleAndroidNotifications.NotificationManager.Reset();
		}
	}
}
