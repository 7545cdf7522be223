/*
 * Cinematic controller for chapter 9. Start records the chapter 9 scene name, chapter number 8 and
 * platform 0, then starts the cinematics music. EndCinematic fades the screen in over three
 * seconds instead of the fading screen's current duration.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class DemeterCinematicCh9Script : PECinematicScript
{
	void Start()
	{
		PEGameController game = PEGameController.GetInstance();

		game.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_9);

		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.REFERENCE_CINEMATICS);

		// Chapter numbers are zero-based here: the chapter 9 scene pairs with 8, as the chapter 1
		// scene pairs with 0 in FirstCinematicScript.
		game.SetCurrentChapterNumber(8);
		game.SetCurrentPlatform(0);
	}

	public override void EndCinematic()
	{
		PEFadingScreenGUI fadingScreenGUIScript = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
		fadingScreenGUIScript.SetFadeDuration(3f);
		fadingScreenGUIScript.FadeIn();
	}
}
