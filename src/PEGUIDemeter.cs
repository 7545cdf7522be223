/*
 * Starts the Demeter menu's screen move once the out animation ends.
 */
using UnityEngine;

public class PEGUIDemeter : MonoBehaviour
{
	public void EndAnimationOut()
	{
		GameObject.Find("GUI_DemeterMenuContent").GetComponent<PEGUIDemeterMenu>().LaunchScreenMove();
	}
}
