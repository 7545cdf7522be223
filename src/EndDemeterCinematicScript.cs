/*
 * Start points the current chapter name at the credits scene and plays the music mapped to
 * SCENENAME_DEMETER_CINEMATIC_END. EndCinematic fades the screen in over four seconds. Boss-fight
 * mode is not touched here.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class EndDemeterCinematicScript : PECinematicScript
{
	void Start()
	{
		PEGameController.GetInstance().SetCurrentChapterName(PEValuesMapping.SCENENAME_CREDIT);
		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_END);
	}

	public override void EndCinematic()
	{
		PEFadingScreenGUI fadingScreenGUIScript = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
		fadingScreenGUIScript.SetFadeDuration(4f);
		fadingScreenGUIScript.FadeIn();
	}
}
