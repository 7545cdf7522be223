/*
 * Forwards an animation's end, with the clip's name, to PEGameElement's static relay.
 */
using UnityEngine;

public class PEEndAnimationNotification : MonoBehaviour
{
	public void NotifyEnd(string clipName)
	{
		PEGameElement.RelayedNotificationAnimationEnd(clipName);
	}
}
