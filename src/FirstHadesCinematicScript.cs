/*
 * Cinematic for chapter 10. Awake destroys the object outright when its name matches
 * CINEMATIC_DIRECTOR_CHINA and otherwise runs the base setup. Start records the chapter 10 scene
 * with zero-based number 9 and platform 0, then plays cinematics music. EndCinematic fades in over
 * two seconds.
 */
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public class FirstHadesCinematicScript : PECinematicScript
{
    public override void Awake()
    {
        // Returning before base.Awake means a destroyed object never switches cinematic mode on.
        // Because it is destroyed at once, Unity never calls its Start or Update either.
        if (gameObject.name == PEValuesMapping.CINEMATIC_DIRECTOR_CHINA)
        {
            DestroyImmediate(gameObject);
            return;
        }

        base.Awake();
    }

    void Start()
	{
		PEGameController game = PEGameController.GetInstance();

		game.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_10);

        game.SetCurrentChapterNumber(9);
        game.SetCurrentPlatform(0);

		PEMusicManager.GetInstance().PlayMusicFor(PEValuesMapping.REFERENCE_CINEMATICS);
	}

	public override void EndCinematic()
	{
		PEFadingScreenGUI fadingScreenGUIScript = GameObject.Find(PEValuesMapping.FADING_SCREEN).GetComponent<PEFadingScreenGUI>();
		fadingScreenGUIScript.SetFadeDuration(2f);
		fadingScreenGUIScript.FadeIn();
	}
}
