/*
 * Finds GUI_StartMenuContent and triggers its PEGUIStartMenuV2 screen move.
 */
using UnityEngine;
using UnityEngine.UI;

public class PEGUIPersephone : MonoBehaviour {


	public void EndAnimationOut()
	{
		GameObject.Find("GUI_StartMenuContent").GetComponent<PEGUIStartMenuV2>().LaunchScreenMove();
	}


}
