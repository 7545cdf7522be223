/*
 * Start points the current chapter name at the credits scene and plays the shared cinematics
 * music. EndCinematic fades the screen in over three seconds.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class EndHadesCinematicScript : PECinematicScript
{
	void Start()
	{
		PEGameController.GetInstance().SetCurrentChapterName(PEValuesMapping.SCENENAME_CREDIT);
		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.REFERENCE_CINEMATICS);
	}

	public override void EndCinematic()
	{
		PEFadingScreenGUI fadingScreenGUIScript = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
		fadingScreenGUIScript.SetFadeDuration(3f);
		// Unlike the other cinematics, this fade receives a scene name, SCENENAME_HADES, through
		// the FadeIn overload that takes an argument.
		fadingScreenGUIScript.FadeIn(PEValuesMapping.SCENENAME_HADES);
	}
}
