/*
 * Opening cinematic. Start sets the chapter 1 scene, zero-based chapter 0 and platform 0, and
 * plays cinematics music. On the first viewing only, it also marks chapter 1 discovered.
 * EndCinematic fades in over four seconds.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class FirstCinematicScript : PECinematicScript
{
	void Start()
	{
        PEGameController game = PEGameController.GetInstance();

		game.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_1);

        game.SetCurrentChapterNumber(0);
        game.SetCurrentPlatform(0);

        PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.REFERENCE_CINEMATICS);

        // The seen flag lets the discovery step run once; replays never call SetDiscoveredChapter
        // again.
        if (!game.IsFirstCinematicSeen())
        {
            game.SetDiscoveredChapter(1);
            game.SetFirstCinematicSeen(true);
        }
	}

	public override void EndCinematic()
	{
		PEFadingScreenGUI fadingScreenGUIScript = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
		fadingScreenGUIScript.SetFadeDuration(4f);
		fadingScreenGUIScript.FadeIn();
	}
}
