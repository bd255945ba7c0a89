/*
 * Declares a progress-reporting delegate and the token client contract, which returns email and
 * access token directly, or email and ID token through callbacks, and accepts a rationale string.
 */
using GooglePlayGames.BasicApi;
using System;
namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

	internal interface TokenClient
	{
		string GetEmail();

		void GetEmail(Action<CommonStatusCodes, string> callback);

		string GetAccessToken();

		void GetIdToken(string serverClientId, Action<string> idTokenCallback);

		void SetRationale(string rationale);
	}
}
