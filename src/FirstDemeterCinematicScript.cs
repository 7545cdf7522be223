/*
 * Start sets the chapter 6 scene name with zero-based chapter number 5 and platform 0, then plays
 * cinematics music. EndCinematic fades the screen in over three seconds.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class FirstDemeterCinematicScript : PECinematicScript
{
	void Start()
	{
		PEGameController game = PEGameController.GetInstance();

		game.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_6);

		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.REFERENCE_CINEMATICS);

		game.SetCurrentChapterNumber(5);
		game.SetCurrentPlatform(0);
	}

	public override void EndCinematic()
	{
		PEFadingScreenGUI fadingScreenGUIScript = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
		fadingScreenGUIScript.SetFadeDuration(3f);
		fadingScreenGUIScript.FadeIn();
	}
}
