/*
 * Tests for Demeter's and Hades' menus and chapters, driven by simulated clicks, pad bumpers and
 * arrow keys on text layouts. Each test starts with Menu, which boots the game with its layout
 * pairs, writes save flags onto the PEGameController singleton and waits for the start menu. To
 * waits for a scene, Level clicks a level button and waits until its controller can take input,
 * and HadesLevel chains these to open a Hades level. Tests then read the shared controller and
 * Game.Show() to check moves, resets and saved progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Example;
using InControl;
using Xunit;

// Demeter's and Hades' menus and chapters (issue 14), played through the menus as a player does.
public class DemeterHadesTests
{
	// Boots on a save where the boss was finished / beaten, and waits for the start menu.
	static PEGameController Menu(bool bossFinished, bool bossBeaten, Action<PEGameController> save, params string[] layouts)
	{
		// The boss flags and the optional save callback are all applied before the wait for the
		// start menu, so a test can shape the save without a separate step.
		TestGame.Boot(layouts);
		PEGameController gc = PEGameController.GetInstance();
		gc.SetMainMenuSeen(true);
		gc.SetBossLevelFinished(bossFinished);
		gc.SetBossBeaten(bossBeaten);
		if (save != null) save(gc);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_STARTCONTENT), 20);
		Game.Run(2f);
		// The controller is returned so a test can change flags later, between menu visits, as the
		// switching test does.
		return gc;
	}

	static void To(string scene)
	{
		// After the scene loads, two more seconds are played before the caller acts on it.
		TestGame.RunUntil(() => TestGame.Loaded(scene), 20);
		Game.Run(2f);
	}

	// Clicks a menu's level button and waits for the character on the platform.
	static PELevelController Level(string button)
	{
		PEGameController gc = PEGameController.GetInstance();
		Game.Click(button);
		// The wait needs all three: a controller, its character, and no pending render. One more
		// second is then played, so the caller's first key press comes after these.
		TestGame.RunUntil(() => gc.GetCurrentLevelController() != null && gc.GetCurrentLevelController().GetCharacter() != null
			&& !gc.GetCurrentLevelController().IsWaitingForRender(), 20);
		Game.Run(1f);
		return gc.GetCurrentLevelController();
	}

	static PELevelController HadesLevel(int savedLevel, int level, params string[] layouts)
	{
		Menu(true, true, gc => gc.SetHadesCurrentLevel(savedLevel), layouts);
		Game.Click("HadesButton");
		To(PEValuesMapping.SCENENAME_HADESCONTENT);
		// The button name pads the level to two digits, so level 2 clicks Level10_02.
		return Level("Level10_" + level.ToString("00"));
	}

	static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
		{
			Game.Press(k);
			// Half a second is played after each press so every move is given time before the next
			// key.
			Game.Run(0.5f);
		}
	}

	[Fact]
	public void MenusSwitchOnTheSavedConditions()
	{
		PEGameController gc = Menu(false, false, null);
		// With the boss neither finished nor beaten, neither bumper may leave the start menu.
		Game.Pad(InputControlType.LeftBumper);
		Game.Pad(InputControlType.RightBumper);
		Game.Run(2f);
		Assert.False(TestGame.Loaded(PEValuesMapping.SCENENAME_DEMETERCONTENT));
		Assert.False(TestGame.Loaded(PEValuesMapping.SCENENAME_HADESCONTENT));

		// The flag is set on the live controller, and the next bumper press reads it.
		gc.SetBossLevelFinished(true);
		Game.Pad(InputControlType.LeftBumper);
		To(PEValuesMapping.SCENENAME_DEMETERCONTENT);
		Assert.True(gc.IsDemeterMenuSeen());
		// Entering Demeter's menu for the first time records chapter 6 as discovered and Demeter
		// as the last menu.
		Assert.Equal(6, gc.GetCurrentDiscoveredChapter());
		Assert.Equal(PEGameController.LastMenu.Demeter, gc.GetLastMenu());

		gc.SetBossBeaten(true);
		Game.Click("DemeterToPersephone");
		To(PEValuesMapping.SCENENAME_STARTCONTENT);
		Game.Click("HadesButton");
		To(PEValuesMapping.SCENENAME_HADESCONTENT);
		Assert.True(gc.HadesMode);
		Assert.True(gc.IsHadesMenuSeen());
		Assert.Equal(PEGameController.LastMenu.Hades, gc.GetLastMenu());

		// The right bumper goes from Hades to Demeter and back, and the left bumper from Hades to
		// the start menu. HadesMode is true only while Hades' menu is the one reached.
		Game.Pad(InputControlType.RightBumper);
		To(PEValuesMapping.SCENENAME_DEMETERCONTENT);
		Assert.False(gc.HadesMode);
		Game.Pad(InputControlType.RightBumper);
		To(PEValuesMapping.SCENENAME_HADESCONTENT);
		Game.Pad(InputControlType.LeftBumper);
		To(PEValuesMapping.SCENENAME_STARTCONTENT);
		Assert.False(gc.HadesMode);
	}

	[Fact]
	public void DemeterChapterIsPlayedWithDemeterAndEndsBackOnItsMenu()
	{
		// Two layout pairs: Level6_10's platform and chapter 9's last platform, each with E one
		// row above S, so a single up move ends it.
		PEGameController gc = Menu(true, false, g => { g.SetDemeterMenuSeen(true); g.SetDiscoveredChapter(6); g.SetMostAdvancedPlatform(9); },
			"demeter_ch6_platform_remote", "E\nS\n", "demeter_ch9_platform_activators2", "E\nS\n");
		Game.Pad(InputControlType.LeftBumper);
		To(PEValuesMapping.SCENENAME_DEMETERCONTENT);
		Keys(KeyCode.DownArrow);
		PELevelController lc = Level("Level6_10");
		Assert.True(lc.usingDemeter);
		Assert.StartsWith("Demeter", lc.GetCharacter().name);
		Keys(KeyCode.UpArrow);
		To(PEValuesMapping.SCENENAME_DEMETERCONTENT);
		// Finishing the level moves the discovered chapter from 6 to 7, while the current chapter
		// number reads 6.
		Assert.Equal(7, gc.GetCurrentDiscoveredChapter());
		Assert.Equal(6, gc.GetCurrentChapterNumber());

		// the last platform of chapter 9 ends Demeter's story with its cinematic
		gc.SetCurrentChapterNumber(8);
		// Rather than clicking through the menu, the save is pointed at chapter 9 platform 10 with
		// chapter number 8, and the menu loader fades straight into that chapter.
		gc.SetCurrentChapterName(PEValuesMapping.SCENENAME_CHAPTER_9);
		gc.SetCurrentPlatform(10);
		UnityEngine.Object.FindObjectOfType<PEGUIMenuLoader>().CallFadeIn(PEValuesMapping.SCENENAME_CHAPTER_9);
		TestGame.RunUntil(() => gc.GetCurrentLevelController() != null && gc.GetCurrentLevelController().GetCharacter() != null
			&& !gc.GetCurrentLevelController().IsWaitingForRender(), 20);
		Game.Run(1f);
		Keys(KeyCode.UpArrow);
		To(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_END);
		Assert.True(gc.IsDemeterFinished());
	}

	[Fact]
	public void HadesLevelsUpToTheSavedOneAndTrashEatenChangesPlatform()
	{
		Menu(true, true, gc => gc.SetHadesCurrentLevel(1), "hades_platform_tuto2", "%%\n**\n..\nK&\n", "hades_platform_tuto3B", "%\n*\n.\nK\n");
		Game.Click("HadesButton");
		To(PEValuesMapping.SCENENAME_HADESCONTENT);
		// Saved Hades level 1 unlocks Level10_02 but not Level10_03.
		Assert.True(GameObject.Find("Level10_02").GetComponent<Button>().interactable);
		Assert.False(GameObject.Find("Level10_03").GetComponent<Button>().interactable);
		PELevelControllerHades lc = (PELevelControllerHades)Level("Level10_02");
		PEGameController gc = PEGameController.GetInstance();
		SpriteRenderer bg = lc.background.GetComponent<SpriteRenderer>();
		Assert.Equal("hadesBackground1", bg.sprite.name);
		// The transition overlay starts fully transparent on the platform.
		Assert.Equal(0f, lc.hadesTransition.transitionCanvasGroup.alpha);

		// one trash of two eaten: the platform goes on
		Keys(KeyCode.UpArrow, KeyCode.UpArrow);
		Game.Run(2f);
		// One trash of two eaten leaves the platform number at 1.
		Assert.Equal(1, lc.GetCurrentPlatformNumber());
		Assert.DoesNotContain("*1", Game.Show());
		// the last one: the screen fades out, the next platform and its background come, the level is saved
		Keys(KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.UpArrow);
		// The overlay reaches full alpha while the platform is still 1. The platform switch and
		// the new background come only after that, as the overlay clears.
		TestGame.RunUntil(() => lc.hadesTransition.transitionCanvasGroup.alpha == 1f, 5);
		Assert.Equal(1, lc.GetCurrentPlatformNumber());
		TestGame.RunUntil(() => lc.GetCurrentPlatformNumber() == 2 && lc.hadesTransition.transitionCanvasGroup.alpha == 0f, 10);
		Assert.Equal("hadesBackground2", bg.sprite.name);
		// The saved Hades level follows the new platform, from 1 to 2.
		Assert.Equal(2, gc.GetHadesCurrentLevel());
	}

	[Fact]
	public void HadesResetWhileTheScreenFadesOutStillChangesPlatform()
	{
		PELevelControllerHades lc = (PELevelControllerHades)HadesLevel(1, 2, "hades_platform_tuto2", "%\n*\n.\nK\n");
		Keys(KeyCode.UpArrow);
		// The second press is not followed by a fixed run, so the wait below can catch the fade as
		// soon as it starts.
		Game.Press(KeyCode.UpArrow);
		TestGame.RunUntil(() => lc.hadesTransition.transitionCanvasGroup.alpha > 0f && !lc.IsWaitingForRender(), 5);
		// Reset is clicked mid-fade; the platform must still reach 2 with the overlay cleared.
		Game.Click("ResetButton");
		TestGame.RunUntil(() => lc.GetCurrentPlatformNumber() == 2 && lc.hadesTransition.transitionCanvasGroup.alpha == 0f, 10);
	}

	[Fact]
	public void HadesTrashLostResetsThePlatformAndOnlyTheCharacterWalksOnTransparentGround()
	{
		PELevelControllerHades lc = (PELevelControllerHades)HadesLevel(0, 1, "hades_platform_tuto1", ".~.\n.*.\n~K.\n");
		// the trash pushed onto the transparent ground falls: colours fade, then the platform is reset
		Keys(KeyCode.UpArrow);
		Assert.Contains("character: x=1 z=1", Game.Show());
		// Losing the trash first desaturates the colours within two seconds. The reset then puts
		// the character and the trash back at their start and clears the desaturation.
		TestGame.RunUntil(() => lc.desaturateScript.GetDesaturation() > 0f, 2);
		TestGame.RunUntil(() => lc.GetCharacter() != null && Game.Show().Contains("character: x=0 z=1") && !lc.IsWaitingForRender(), 5);
		Assert.Equal(0f, lc.desaturateScript.GetDesaturation());
		Assert.Contains("*1 Trash x=1 z=1 floor=1", Game.Show());
		// the character itself walks on it
		Keys(KeyCode.LeftArrow);
		Assert.Contains("character: x=0 z=2", Game.Show());
		// a trash pushed off the platform's edge is lost too
		Keys(KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.RightArrow);
		TestGame.RunUntil(() => lc.desaturateScript.GetDesaturation() > 0f, 2);
		TestGame.RunUntil(() => Game.Show().Contains("*1 Trash x=1 z=1 floor=1"), 5);
	}

	[Fact]
	public void HadesActivatorsCountTrashNotTheCharacter()
	{
		HadesLevel(0, 1, "hades_platform_tuto1", "D..\n...\nA*.\n..K\n---\nlink A1 D1\nset D1 open=false\n");
		PEDoorTile door = GameObject.Find("D1").GetComponent<PEDoorTile>();
		// The character alone ends on A at x=1 z=2, and the door stays closed.
		Keys(KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.UpArrow);
		Assert.Contains("character: x=1 z=2", Game.Show());
		Assert.False(door.IsOpen());
		// These moves push the trash onto A, and only then does the door open.
		Keys(KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow);
		Assert.Contains("*1 Trash x=1 z=2", Game.Show());
		Assert.True(door.IsOpen());
	}

	[Fact]
	public void HadesTrashCrushedByADoorResetsThePlatformThroughThePylon()
	{
		// the trash pushed onto A opens D1, then on into the doorway: the character on A lets the door close on it
		PELevelControllerHades lc = (PELevelControllerHades)HadesLevel(0, 1, "hades_platform_tuto1", "D.\nA.\n*.\n..\nK&\n---\nlink A1 D1\nset D1 open=false\n");
		PEDoorTile door = GameObject.Find("D1").GetComponent<PEDoorTile>();
		Keys(KeyCode.UpArrow, KeyCode.UpArrow);
		Assert.True(door.IsOpen());
		// The third push moves the trash off A into the doorway while the character steps onto A,
		// so the door closes on the trash.
		Game.Press(KeyCode.UpArrow);
		TestGame.RunUntil(() => lc.desaturateScript.GetDesaturation() > 0.5f, 2); // the pylon fades the colours
		Assert.False(door.IsOpen());
		Assert.DoesNotContain("*1 Trash", Game.Show()); // crushed
		TestGame.RunUntil(() => lc.GetCharacter() != null && Game.Show().Contains("character: x=0 z=1") && !lc.IsWaitingForRender(), 5);
		// After the reset the trash is back at x=2 z=1 and the door is closed again.
		Assert.Contains("*1 Trash x=2 z=1 floor=1", Game.Show());
		Assert.False(GameObject.Find("D1").GetComponent<PEDoorTile>().IsOpen());
	}

	[Fact]
	public void HadesLastPlatformEndsTheChapterWithItsCinematic()
	{
		// Saved level 11 unlocks Level10_12. Its layout has one trash two moves away, and eating
		// it ends Hades' chapter instead of changing platform.
		HadesLevel(11, 12, "hades_platform_boxies", "%\n*\n.\nK\n");
		Keys(KeyCode.UpArrow, KeyCode.UpArrow);
		To(PEValuesMapping.SCENENAME_HADES_CINEMATIC_END);
		Assert.True(PEGameController.GetInstance().IsHadesFinished());
	}
}
