/*
 * Contract for a platform client: builds a platform configuration, creates a token client for a
 * player ID, and fetches player stats through a callback.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using System;
namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		PlatformConfiguration CreatePlatformConfiguration();

		TokenClient CreateTokenClient(string playerId, bool reset);

		void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
	}
}
