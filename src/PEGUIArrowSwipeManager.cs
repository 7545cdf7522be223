/*
 * Maps a finger's swipe delta to one of the four directions, shows that direction's arrow, asks
 * the current level controller to calculate the move and resets the time since the last input;
 * Update hides the arrow once displayTime has passed.
 */
using UnityEngine;
using Lean.Touch;

/// <summary>
/// Turns a swipe on a platform into the character's move, showing the arrow of that move for a moment.
/// On screen, Nord is up-right, Est down-right, Sud down-left and West up-left.
/// </summary>
public class PEGUIArrowSwipeManager : MonoBehaviour
{
	public GameObject arrowNord;
	public GameObject arrowEst;
	public GameObject arrowSud;
	public GameObject arrowWest;
	public float displayTime = 0.5f;

	private GameObject shownArrow;
	/// <summary>
	/// A negative value means no arrow is waiting to be hidden.
	/// </summary>
	private float hideTime = -1f;

	public void LaunchArrow(LeanFinger finger)
	{
		if (finger == null)
		{
			return;
		}
		Vector3 direction = GetSwipeDirection(finger.SwipeScreenDelta);
		PELevelController lvlController = PEGameController.GetInstance().GetCurrentLevelController();
		// Swipes are dropped while the level controller is still waiting for the last move's
		// render.
		if (direction == PEDirections.None || lvlController == null || lvlController.IsWaitingForRender())
		{
			return;
		}
		ShowArrow(direction);
		lvlController.Calculate(direction);
		PEGameController.GetInstance().ResetTimeAfterLastInput();
	}

	private Vector3 GetSwipeDirection(Vector2 delta)
	{
		// Each quadrant also takes one axis edge, so a straight swipe still maps: (0, 5) is Nord,
		// (5, 0) Est, (0, -5) Sud, (-5, 0) West; only (0, 0) gives None.
		if (delta.x >= 0f && delta.y > 0f)
		{
			return PEDirections.Nord;
		}
		else if (delta.x > 0f && delta.y <= 0f)
		{
			return PEDirections.Est;
		}
		else if (delta.x <= 0f && delta.y < 0f)
		{
			return PEDirections.Sud;
		}
		else if (delta.x < 0f && delta.y >= 0f)
		{
			return PEDirections.West;
		}
		return PEDirections.None;
	}

	private void ShowArrow(Vector3 direction)
	{
		// A new swipe hides the arrow still shown and restarts the hide timer.
		if (shownArrow != null)
		{
			shownArrow.SetActive(false);
		}
		shownArrow = direction == PEDirections.Nord ? arrowNord : direction == PEDirections.Est ? arrowEst : direction == PEDirections.Sud ? arrowSud : arrowWest;
		if (shownArrow != null)
		{
			shownArrow.SetActive(true);
			hideTime = Time.time + displayTime;
		}
	}

	void Update()
	{
		if (hideTime >= 0f && Time.time >= hideTime)
		{
			hideTime = -1f;
			if (shownArrow != null)
			{
				shownArrow.SetActive(false);
			}
		}
	}
}
