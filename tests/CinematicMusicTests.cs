using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Example;
using Xunit;

// Issue 15: the cinematics (from the menus and the chapters' ends), skipping them, and the music manager.
public class CinematicMusicTests
{
	static PEGameController Gc { get { return PEGameController.GetInstance(); } }
	static AudioSource Music { get { return PEMusicManager.GetInstance().MusicAudioSource; } }
	static AudioSource Ambient { get { return PEMusicManager.GetInstance().AmbientAudioSource; } }

	// The start menu on a save where the boss is finished and beaten (the Demeter and Hades menus are open).
	static void Menu(params string[] layouts)
	{
		TestGame.Boot(layouts);
		Gc.SetMainMenuSeen(true);
		Gc.SetBossAccessible(true);
		Gc.SetBossLevelFinished(true);
		Gc.SetBossBeaten(true);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_STARTCONTENT), 20);
		Game.Run(2f);
	}

	// Clicks through the menus ("a b" clicks a then b) until the scene is loaded.
	static void ClickTo(string clicks, string scene)
	{
		string[] c = clicks.Split(' ');
		// Clicks are 2.5 seconds apart, as a click may change the menu scene. The first needs no
		// wait, since Menu has already run 2 seconds.
		for (int i = 0; i < c.Length; i++) { if (i > 0) Game.Run(2.5f); Game.Click(c[i]); }
		TestGame.RunUntil(() => TestGame.Loaded(scene), 10);
	}

	/// <summary>
	/// A silent source reads as "-", so both sources can be compared as one string, such as "- -"
	/// when both are stopped.
	/// </summary>
	static string Playing(AudioSource s) { return s.isPlaying ? s.clip.name : "-"; }

	[Theory]
	[InlineData("ButtonDown ButtonCinematic", PEValuesMapping.SCENENAME_CINEMATIC_1, PEValuesMapping.SCENENAME_CHAPTER_1, 0, "chapter10 ambient1")]
	[InlineData("DemeterButton ButtonDown DemeterCinematic2", PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_1, PEValuesMapping.SCENENAME_CHAPTER_6, 5, "chapter60 ambient6")]
	[InlineData("DemeterButton ButtonDown ButtonDown ButtonDown ButtonDown DemeterCinematic3", PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_2, PEValuesMapping.SCENENAME_CHAPTER_9, 8, "chapter90 ambient9")]
	[InlineData("HadesButton HadesCinematic1", PEValuesMapping.SCENENAME_HADES_CINEMATIC_1, PEValuesMapping.SCENENAME_CHAPTER_10, 9, "chapter100 ambient10")]
	public void MenuCinematicsSetTheirChapterStopTheMusicAndFadeIntoTheChapter(string clicks, string cinematic, string chapter, int number, string music)
	{
		Menu();
		Assert.False(Gc.IsFirstCinematicSeen());
		ClickTo(clicks, cinematic);
		Game.Run(1.5f);
		Assert.Equal(chapter, Gc.GetCurrentChapterName());
		Assert.Equal(number, Gc.GetCurrentChapterNumber());
		Assert.Equal(0, Gc.GetCurrentPlatform());
		// Only the first cinematic marks the first cinematic as seen.
		Assert.Equal(cinematic == PEValuesMapping.SCENENAME_CINEMATIC_1, Gc.IsFirstCinematicSeen());
		Assert.Equal("- -", Playing(Music) + " " + Playing(Ambient));
		// At 1.5 then 8 seconds in, the cinematic must still be loaded; only then is the chapter
		// awaited.
		Game.Run(8f);
		Assert.True(TestGame.Loaded(cinematic));
		TestGame.RunUntil(() => TestGame.Loaded(chapter), 10);
		Game.Run(0.5f);
		Assert.Equal(music, Playing(Music) + " " + Playing(Ambient));
	}

	// How each ending starts: a chapter's last end tile, the boss's closing flames (their clip's event, through the pre-end
	// cinematic), or a direct load where the chapter cannot be finished here (Hades).
	[Theory]
	[InlineData("ch9", PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_END, "demeterEnd0", PEValuesMapping.SCENENAME_CREDIT)]
	[InlineData("boss", PEValuesMapping.SCENENAME_CINEMATIC_END1, "end20", PEValuesMapping.SCENENAME_CREDIT)]
	[InlineData("flames", PEValuesMapping.SCENENAME_CINEMATIC_PRE_END, "boss", PEValuesMapping.SCENENAME_CINEMATIC_END2)]
	[InlineData("load", PEValuesMapping.SCENENAME_HADES_CINEMATIC_END, "-", PEValuesMapping.SCENENAME_CREDIT)]
	public void EndingsPlayTheirCinematicIntoTheNextScene(string how, string cinematic, string music, string next)
	{
		if (how == "ch9")
		{
			System.Collections.Generic.List<string> platforms = Scenes.Data(typeof(chapter_9_demeter_data)).GetPlatformList();
			// Count - 1 is the chapter's last platform, whose end tile starts Demeter's ending.
			TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_9, 8, platforms.Count - 1, platforms[platforms.Count - 1], "E\nS\n");
			Game.Press(KeyCode.UpArrow);
		}
		else if (how == "load") { Menu(); SceneManager.LoadScene(cinematic); }
		else
		{
			Menu("fbf_platform_stage4", "E\nS\nx\n");
			ClickTo("FinalPlatformBossButton", "fbf_platform_stage4");
			Game.Run(2f);
			if (how == "boss") Game.Press(KeyCode.UpArrow);
			else Game.Event("Element_Flam_end2", "GoToGoodEnd");
		}
		TestGame.RunUntil(() => TestGame.Loaded(cinematic), 10);
		Game.Run(1.5f);
		Assert.StartsWith(music, Playing(Music));
		Assert.False(Gc.IsBossFightModeOn());
		// The flames ending names its second cinematic as the current chapter; every other ending
		// names the credits.
		Assert.Equal(next == PEValuesMapping.SCENENAME_CINEMATIC_END2 ? next : PEValuesMapping.SCENENAME_CREDIT, Gc.GetCurrentChapterName());
		Game.Run(8f);
		Assert.True(TestGame.Loaded(cinematic));
		TestGame.RunUntil(() => TestGame.Loaded(next), 10);
		if (cinematic == PEValuesMapping.SCENENAME_HADES_CINEMATIC_END)
		{
			// it fades with the Hades menu's music into the credits, whose Back leads to the Hades menu
			Assert.Equal("hadesMenu0", Playing(Music));
		}
		if (how == "flames")
		{
			// then the second ending, the credits, and Demeter's first chapter opens at its first platform
			TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_CREDIT), 20);
			Game.Run(2f);
			ClickTo("CreditsBack DemeterButton ButtonDown Level6_01", PEValuesMapping.SCENENAME_CHAPTER_6);
			TestGame.RunUntil(() => Gc.GetCurrentLevelController() != null && Gc.GetCurrentLevelController().GetCharacter() != null, 10);
			Assert.Equal(0, Gc.GetCurrentLevelController().GetCurrentPlatformNumber());
			Assert.False(Gc.IsBossFightModeOn());
		}
	}

	// The skip button shows (and takes clicks) only after its delay; it and the pad's pass button end the cinematic early.
	[Fact]
	public void SkipButtonAfterItsDelayAndThePadPassButtonEndTheCinematicEarly()
	{
		foreach (bool pad in new[] { false, true })
		{
			Menu();
			ClickTo("ButtonDown ButtonCinematic", PEValuesMapping.SCENENAME_CINEMATIC_1);
			float start = Time.time;
			Game.Run(1f);
			if (pad) Game.Pad(InControl.InputControlType.Action1);
			else
			{
				UnityEngine.UI.Button skip = GameObject.Find("SkipCinematic").GetComponent<UnityEngine.UI.Button>();
				Game.Run(1f);
				// Two seconds after the cinematic loaded, the skip button takes no click; at 4.5
				// seconds it does.
				Assert.False(skip.interactable);
				Game.Run(2.5f);
				Assert.True(skip.interactable);
				Game.Click("SkipCinematic");
			}
			// The limit counts from the cinematic's start: 12 seconds for the button, 3 for the
			// pad. With the button, 4.5 seconds are gone here, leaving 7.5; with the pad, 1 is
			// gone, leaving 2.
			TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_CHAPTER_1), 12f - (Time.time - start) - (pad ? 9f : 0f));
		}
	}

	// Each scene's music and ambience as PlayMusicFor says; a track that ends is followed by another of the scene's.
	[Fact]
	public void MusicManagerPlaysEachScenesTracksAndChainsTheNextWhenOneEnds()
	{
		Menu();
		Assert.StartsWith("startMenu", Playing(Music));
		Assert.Equal("-", Playing(Ambient));
		ClickTo("DemeterButton", PEValuesMapping.SCENENAME_DEMETERCONTENT);
		Game.Run(1.5f);
		Assert.Equal("demeterMenu0", Playing(Music));
		// the track was a one-shot (not looping): when it ends, the manager starts one of the scene's tracks again
		Music.loop = false;
		// At 0.5 seconds a frame, the 60 seconds take 120 frames. The old step is put back before
		// the asserts.
		float old = Game.FrameTime;
		Game.FrameTime = 0.5f;
		Game.Run(60f);
		Game.FrameTime = old;
		Assert.Equal("demeterMenu0", Playing(Music));
		// The replayed track is set looping again, unlike the one-shot forced above.
		Assert.True(Music.loop);
	}
}
