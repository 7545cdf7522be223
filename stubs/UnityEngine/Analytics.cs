// Stand-in for the Unity engine: UnityEngine.Analytics (events are not sent anywhere)
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class AnalyticsEvent
	{
		/// <summary>
		/// Always AnalyticsDisabled here; Unity reports the real send result.
		/// </summary>
		public static AnalyticsResult LevelStart(string levelName, IDictionary<string, object> eventData = null) { return AnalyticsResult.AnalyticsDisabled; }
		public static AnalyticsResult LevelComplete(string levelName, IDictionary<string, object> eventData = null) { return AnalyticsResult.AnalyticsDisabled; }
	}
}
