/*
 * Start sets the current chapter name to the credits scene, plays the music mapped to
 * SCENENAME_CINEMATIC_END1 and turns boss-fight mode off. EndCinematic fades the screen in over
 * four seconds.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class EndCinematic01Script : PECinematicScript
{
	void Start()
	{
		PEGameController.GetInstance().SetCurrentChapterName(PEValuesMapping.SCENENAME_CREDIT);
		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.SCENENAME_CINEMATIC_END1);

        PEGameController.GetInstance().SetBossFightModeOff();
    }

    public override void EndCinematic()
	{
		PEFadingScreenGUI fadingScreenGUIScript = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
		fadingScreenGUIScript.SetFadeDuration(4f);
		fadingScreenGUIScript.FadeIn();
	}
}
