// Replacement for the Lean Touch asset: LeanTouch.GetFingers and LeanFinger, built from UnityEngine.Input's touches
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
	public class LeanTouch : MonoBehaviour
	{
		static readonly Dictionary<int, Vector2> starts = new Dictionary<int, Vector2>();
		static int seenFrame = -1;

		public static List<LeanFinger> GetFingers()
		{
			UnityEngine.Touch[] touches = Input.touches;
			if (seenFrame != Time.frameCount)
			{
				seenFrame = Time.frameCount;
				HashSet<int> ids = new HashSet<int>();
				foreach (UnityEngine.Touch t in touches)
				{
					ids.Add(t.fingerId);
					if (t.phase == TouchPhase.Began || !starts.ContainsKey(t.fingerId)) starts[t.fingerId] = t.position;
				}
				foreach (int id in new List<int>(starts.Keys)) if (!ids.Contains(id)) starts.Remove(id);
			}
			List<LeanFinger> fingers = new List<LeanFinger>();
			foreach (UnityEngine.Touch t in touches)
			{
				LeanFinger f = new LeanFinger();
				f.ScreenPosition = t.position;
				f.StartScreenPosition = starts[t.fingerId];
				fingers.Add(f);
			}
			return fingers;
		}
	}

	/// <summary>
	/// LeanFinger here carries only the current and start screen positions, unlike Lean Touch's
	/// LeanFinger, which also holds an index, age and tap state.
	/// </summary>
	public class LeanFinger
	{
		public Vector2 ScreenPosition;
		public Vector2 StartScreenPosition;

		public Vector2 SwipeScreenDelta { get { return ScreenPosition - StartScreenPosition; } }

		public Vector3 GetWorldPosition(float distance, Camera camera)
		{
			if (camera == null)
			{
				Debug.LogError("LeanFinger.GetWorldPosition: no camera");
				return Vector3.zero;
			}
			return camera.ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance));
		}
	}
}
