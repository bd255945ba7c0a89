// Stand-in declarations for the Google Play Games and Google Play services (Com.Google.Android.Gms)
// types that only the plug-in fragments in src/GooglePlayGames and src/Com name. Nothing calls
// them: they are declarations only, with no behaviour.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success }

	public abstract class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
	internal abstract class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public abstract class Status { }

	public abstract class GoogleApiClient { }

	public abstract class PendingResult<R> where R : Result { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public abstract class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult, Com.Google.Android.Gms.Common.Api.Result
	{
		public abstract PlayerStats getPlayerStats ();
		public abstract Com.Google.Android.Gms.Common.Api.Status getStatus ();
	}
}
