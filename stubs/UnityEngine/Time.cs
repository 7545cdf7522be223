// Stand-in for the Unity engine: Time, advanced by Engine.Frame
namespace UnityEngine
{
	/// <summary>
	/// Unity's unscaledDeltaTime, smoothDeltaTime and maximumDeltaTime are absent here.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Clear()
		{
			time = deltaTime = fixedTime = unscaledTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
