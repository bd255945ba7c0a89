// Stand-in for the engine's analytics service (UnityEngine.Analytics): a custom event is only
// written to the log with its data; nothing is sent anywhere.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent (string customEventName, IDictionary<string, object> eventData) {
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(pair => pair.Key + ": " + System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			Debug.Log("Analytics event " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}
	}
}
