using UnityEngine;
using Lean.Touch;

/// <summary>
/// Shows the swipe arrow for a moment when the player swipes on a platform.
/// </summary>
public class PEGUIArrowSwipeManager : MonoBehaviour
{
	public GameObject arrow;
	public float displayTime = 0.5f;

	private float hideTime = -1f;

	public void LaunchArrow(LeanFinger finger)
	{
		if (arrow == null || finger == null)
		{
			return;
		}
		arrow.SetActive(true);
		hideTime = Time.time + displayTime;
	}

	void Update()
	{
		if (hideTime >= 0f && Time.time >= hideTime)
		{
			hideTime = -1f;
			arrow.SetActive(false);
		}
	}
}
