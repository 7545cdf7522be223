/*
 * Exercises the start menu by booting the game on a prepared save and waiting for the menu content
 * scene. It then presses keys, clicks named buttons or moves sliders, and checks the screens'
 * height, which buttons are interactable, the loaded scenes and what the game controller saved.
 * Menu boots afresh on every call, marks the main menu as seen and applies the given progress
 * before waiting for the menu, so later calls in one test start from a new boot. Opened is the
 * shared wait used after a boot, after a return from a level and after Restart. Restart reuses the
 * persistent data folder, which is how saved progress and volumes are checked across runs.
 */
using System;
using System.IO;
using Example;
using PlatformServices;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start menu's jobs (issue 13), played from the example's commands.
public class MenuTests
{
	const string Content = PEValuesMapping.SCENENAME_STARTCONTENT;

	// Boots on a save whose main menu was seen, with the progress that save sets, and waits for the start menu.
	static PEGameController Menu(Action<PEGameController> save = null, params string[] layouts)
	{
		TestGame.Boot(layouts);
		PEGameController gc = PEGameController.GetInstance();
		gc.SetMainMenuSeen(true);
		if (save != null) save(gc);
		return Opened();
	}

	static PEGameController Opened()
	{
		// Waits up to 20 seconds for the content scene, then 1.5 more so the menu has finished
		// opening before a test looks at it.
		TestGame.RunUntil(() => TestGame.Loaded(Content), 20);
		Game.Run(1.5f);
		return PEGameController.GetInstance();
	}

	// A restart of the program on the same save folder.
	static PEGameController Restart()
	{
		// Boots again on the same persistent data path and layout folder, so the new game
		// controller reads what the previous run saved. One frame is run before waiting for the
		// menu.
		Game.Boot(Application.persistentDataPath, Layouts.Dir);
		Game.Frame();
		return Opened();
	}

	static float ScreenY() { return GameObject.Find("Screens").transform.localPosition.y; }
	static Button Btn(string name) { return GameObject.Find(name).GetComponent<Button>(); }
	static PEGUIStartMenuV2 StartMenu() { return GameObject.Find("GUI_StartMenuContent").GetComponent<PEGUIStartMenuV2>(); }
	static bool Child(string button, string child) { return GameObject.Find(button).transform.Find(child).gameObject.activeSelf; }

	/// <summary>
	/// Down arrow plus 0.6 seconds, long enough for a chapter-to-chapter scroll that waits on the
	/// character's out animation.
	/// </summary>
	static void Down() { Game.Press(KeyCode.DownArrow); Game.Run(0.6f); }

	[Fact]
	public void StartMenuShowsTheSavedProgressAndTheVersion()
	{
		Menu(gc =>
		{
			// Chapter 2 discovered with platform 3 as the most advanced opens all of chapter 1,
			// and chapter 2 up to Level2_04, since platform 3 is the fourth level.
			gc.SetDiscoveredChapter(2);
			gc.SetMostAdvancedPlatform(3);
			gc.SetChapterSecretState(0, 0, 2);
			gc.SetChapterSecretState(2, 2, 1);
		});
		Assert.True(Btn("Level1_11").interactable);
		Assert.True(Btn("Level2_04").interactable);
		Assert.False(Btn("Level2_05").interactable);
		Assert.False(Btn("Level2_10").interactable);
		// secret done (2): open with both marks; found (1): open, not finished; unknown (0): locked, no marks
		Assert.True(Btn("LevelBonus1_4").interactable);
		Assert.True(Child("LevelBonus1_4", "finish"));
		Assert.True(Btn("LevelBonus3_4").interactable);
		Assert.True(Child("LevelBonus3_4", "todo"));
		Assert.False(Child("LevelBonus3_4", "finish"));
		Assert.False(Btn("LevelBonus2_2").interactable);
		Assert.False(Child("LevelBonus2_2", "todo"));
		Assert.Equal("1.0 (00000000000000000000000000000000)", GameObject.Find("VersionLabel").GetComponent<Text>().text);
	}

	[Fact]
	public void ScreensMoveWithKeysAndButtonsUpToTheDiscoveredChapter()
	{
		PEGameController gc = Menu(g => g.SetDiscoveredChapter(2));
		Assert.Equal(0f, ScreenY());
		Game.Press(KeyCode.UpArrow);
		Game.Run(0.2f);
		Assert.Equal(-1080f, ScreenY());
		Game.Click("ButtonUpSettings");
		Game.Run(0.2f);
		Assert.Equal(0f, ScreenY());
		// Chapter 1 counts as discovered only once its screen is first scrolled to.
		Assert.False(gc.IsFirstChapterDiscovered());
		Game.Click("ButtonDown");
		Game.Run(0.2f);
		Assert.Equal(1080f, ScreenY());
		Assert.True(gc.IsFirstChapterDiscovered());
		// chapter to chapter: the screens wait for the character's "out" animation to end
		Game.Press(KeyCode.DownArrow);
		Game.Run(0.1f);
		Assert.Equal(1080f, ScreenY());
		Game.Run(0.5f);
		Assert.Equal(2160f, ScreenY());
		// Chapter 2 is the last discovered one, so a further down leaves the screens at 2160.
		Down();
		Assert.Equal(2160f, ScreenY());
		Game.Press(KeyCode.UpArrow);
		Game.Run(0.6f);
		Assert.Equal(1080f, ScreenY());
	}

	[Fact]
	public void PickingALevelLoadsTheChapterOnThatPlatformAfterTheFade()
	{
		// Platform 2 as the most advanced opens Level1_01 to Level1_03. Level1_04 is platform 3
		// and stays locked, so its click loads nothing.
		PEGameController gc = Menu(g => g.SetMostAdvancedPlatform(2), "ch1_platform_learnMove", "E\nS\n");
		Down();
		Game.Click("Level1_04");
		Assert.False(TestGame.Loaded(PEValuesMapping.SCENENAME_CHAPTER_1));
		// The click records platform 2, chapter 0 and chapter 1's scene name at once, before any
		// loading.
		Game.Click("Level1_03");
		Assert.Equal(2, gc.GetCurrentPlatform());
		Assert.Equal(0, gc.GetCurrentChapterNumber());
		Assert.Equal(PEValuesMapping.SCENENAME_CHAPTER_1, gc.GetCurrentChapterName());
		// the fade to black lasts its duration of game time, then the menu loader loads the chapter
		Game.Run(0.8f);
		Assert.False(TestGame.Loaded(PEValuesMapping.SCENENAME_CHAPTER_1));
		TestGame.RunUntil(() => gc.GetCurrentLevelController() != null, 2);
		Assert.True(TestGame.Loaded(PEValuesMapping.SCENENAME_CHAPTER_1));
		Assert.Equal(2, gc.GetCurrentLevelController().GetCurrentPlatformNumber());
	}

	[Fact]
	public void BossButtonsOpenWhenTheSaveAllows()
	{
		// Without boss access both boss buttons stay locked. Each Menu call below boots again with
		// more progress.
		PEGameController gc = Menu();
		Assert.False(Btn("BossButton").interactable);
		Assert.False(Btn("FinalPlatformBossButton").interactable);
		gc = Menu(g => g.SetBossAccessible(true));
		Assert.False(Btn("FinalPlatformBossButton").interactable);
		// The boss button enters the boss scene as chapter 4 from platform 0, without direct
		// access to its final platform.
		Game.Click("BossButton");
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_BOSS), 3);
		Assert.False(gc.GetBossFinalPlatformDirectAccess());
		Assert.Equal(4, gc.GetCurrentChapterNumber());
		TestGame.RunUntil(() => gc.GetCurrentLevelController() != null, 3);
		Game.Run(2f);
		Assert.Equal(0, gc.GetCurrentLevelController().GetCurrentPlatformNumber());
		gc = Menu(g => { g.SetBossAccessible(true); g.SetBossLevelFinished(true); });
		// Once the boss level is finished, the final platform button enters the same scene with
		// direct access, on platform 3.
		Game.Click("FinalPlatformBossButton");
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_BOSS), 3);
		Assert.True(gc.GetBossFinalPlatformDirectAccess());
		TestGame.RunUntil(() => gc.GetCurrentLevelController() != null, 3);
		Game.Run(2f);
		Assert.Equal(3, gc.GetCurrentLevelController().GetCurrentPlatformNumber());
	}

	[Fact]
	public void SettingsSlidersSetTheMixerAndTheSave()
	{
		PEGameController gc = Menu();
		AudioMixer mixer = StartMenu().masterMixer;
		// Up arrow moves to the settings screen. Each slider value then goes unchanged to its
		// mixer parameter and to the saved level: -20 to music and -80 to sfx.
		Game.Press(KeyCode.UpArrow);
		Game.SetSlider(PEValuesMapping.SLIDER_MUSIC, -20f);
		Game.SetSlider(PEValuesMapping.SLIDER_SFX, -80f);
		float v;
		Assert.True(mixer.GetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_MVOLUME, out v));
		Assert.Equal(-20f, v);
		Assert.True(mixer.GetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_SFXVOLUME, out v));
		Assert.Equal(-80f, v);
		Assert.Equal(-20f, gc.GetCurrentMusicLvl());
		Assert.Equal(-80f, gc.GetCurrentSFXLvl());
	}

	[Fact]
	public void QuitAsksForConfirmation()
	{
		Menu();
		GameObject window = StartMenu().QuitWindow;
		// Escape toggles the quit window and the Exit button opens it too; No closes it without
		// quitting.
		Game.Press(KeyCode.Escape);
		Assert.True(window.activeSelf);
		Game.Press(KeyCode.Escape);
		Assert.False(window.activeSelf);
		Game.Click("ButtonExit");
		Assert.True(window.activeSelf);
		Game.Click("QuitNo");
		Assert.False(window.activeSelf);
		Assert.False(Engine.QuitRequested);
		// Escape then Return confirms the quit, which requests the quit and leaves the platform
		// service no longer initialized.
		Game.Press(KeyCode.Escape);
		Game.Press(KeyCode.Return);
		Assert.True(Engine.QuitRequested);
		Assert.False(PlatformService.Initialized);
		// A fresh boot for the Yes button path.
		Menu();
		Game.Click("ButtonExit");
		Game.Click("QuitYes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CreditsAndLinks()
	{
		Menu();
		// TestGame.Printed collects the OpenURL lines these two buttons write.
		string urls = TestGame.Printed(() => { Game.Click("ButtonPremium"); Game.Click("ButtonRating"); });
		Assert.Contains("OpenURL: http://www.studio.example/", urls);
		Assert.Contains("OpenURL: https://www.studio.example", urls);
		Game.Click("ButtonCredits");
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_CREDIT), 3);
		urls = TestGame.Printed(() =>
		{
			foreach (string b in new[] { "Internet", "Instagram", "Facebook", "Twitter", "Discord", "Wishlist" }) Game.Click("Credits" + b);
		});
		// Split gives one more piece than there are markers, so subtracting one counts the OpenURL
		// lines: one per credits button, six in all.
		Assert.Equal(6, urls.Split("OpenURL: ").Length - 1);
		Assert.Contains("store.steampowered.com", urls);
		Game.Click("CreditsBack");
		TestGame.RunUntil(() => TestGame.Loaded(Content), 3);
		Assert.False(TestGame.Loaded(PEValuesMapping.SCENENAME_CREDIT));
	}

	[Fact]
	public void FillSavePresetsAndResetAchievements()
	{
		// With H above S, an up arrow on the first level walks into a hole.
		PEGameController gc = Menu(null, "ch1_platform_learnMove", "H\nS\n");
		// FillSave0 leaves only chapter 1's first level open. FillSave1 sets five discovered
		// chapters, platform 9 and boss access, so every level and secret checked here opens.
		Game.Click("FillSave0");
		Assert.Equal(1, gc.GetCurrentDiscoveredChapter());
		Assert.False(Btn("Level1_02").interactable);
		Assert.False(Btn("BossButton").interactable);
		Game.Click("FillSave1");
		Assert.Equal(5, gc.GetCurrentDiscoveredChapter());
		Assert.Equal(9, gc.GetMostAdvancedPlatform());
		Assert.True(gc.IsBossAccessible());
		Assert.True(Btn("BossButton").interactable);
		Assert.True(Btn("Level1_02").interactable);
		Assert.True(Btn("Level5_10").interactable);
		Assert.True(Btn("LevelBonus1_4").interactable);
		// a death unlocks an achievement
		Down();
		Game.Click("Level1_01");
		// Waits until the level is built and no move render is pending, so the key press below is
		// taken as a move.
		TestGame.RunUntil(() => gc.GetCurrentLevelController() != null && gc.GetCurrentLevelController().GetCharacter() != null && !gc.GetCurrentLevelController().IsWaitingForRender(), 20);
		Game.Run(1f);
		Game.Press(KeyCode.UpArrow);
		Game.Run(2f);
		Assert.NotEmpty(PlatformService.GetUnlockedAchievements());
		// Back to the menu, where the reset button clears the unlocked achievements.
		Game.Click("BackButton");
		Opened();
		Game.Click("ResetAchievements");
		Assert.Empty(PlatformService.GetUnlockedAchievements());
	}

	[Fact]
	public void NoticeScreenLeadsToTheMenuTheSaveImplies()
	{
		// Each case gives whether the main menu was seen, the last menu saved and the scene Next
		// should load. An unseen main menu leads to the choice scene even with Persephone saved; a
		// seen one leads to the last menu's scene.
		foreach (var c in new[] { Tuple.Create(false, PEGameController.LastMenu.Persephone, PEValuesMapping.SCENENAME_CHOICE),
			Tuple.Create(true, PEGameController.LastMenu.Persephone, PEValuesMapping.SCENENAME_START),
			Tuple.Create(true, PEGameController.LastMenu.Demeter, PEValuesMapping.SCENENAME_DEMETER),
			Tuple.Create(true, PEGameController.LastMenu.Hades, PEValuesMapping.SCENENAME_HADES) })
		{
			// Each case boots anew at the notice screen and sets the save after 1.5 seconds,
			// before pressing Next.
			TestGame.BootAt(MenusOther.Notice);
			Game.Run(1.5f);
			PEGameController gc = PEGameController.GetInstance();
			gc.SetMainMenuSeen(c.Item1);
			gc.SetLastMenu(c.Item2);
			Game.Click("NoticeNext");
			TestGame.RunUntil(() => TestGame.Loaded(c.Item3), 3);
		}
	}

	[Fact]
	public void FinishingTheIntroPlatformResetsTheProgressAndOpensTheStartMenu()
	{
		// The intro platform with E above S: one up arrow finishes it, and the progress set here
		// is then wiped back to a new game.
		TestGame.Boot("chchoice_platform_all", "E\nS\n");
		PEGameController gc = PEGameController.GetInstance();
		gc.SetDiscoveredChapter(3);
		gc.SetMostAdvancedPlatform(5);
		gc.SetCurrentChapterNumber(2);
		TestGame.RunUntil(() => gc.GetCurrentLevelController() != null && gc.GetCurrentLevelController().GetCharacter() != null, 20);
		Game.Run(1f);
		Game.Press(KeyCode.UpArrow);
		TestGame.RunUntil(() => TestGame.Loaded(Content), 10);
		Assert.False(gc.IsStartChoiceModeOn());
		Assert.Equal(1, gc.GetCurrentDiscoveredChapter());
		Assert.Equal(0, gc.GetCurrentFinishedChapter());
		Assert.Equal(0, gc.GetMostAdvancedPlatform());
		Assert.Equal(0, gc.GetCurrentChapterNumber());
		Assert.False(gc.IsEndOfChapter());
		// After another second the main menu counts as seen.
		Game.Run(1f);
		Assert.True(gc.IsMainMenuSeen());
	}

	// Issue 3: what PEGameController saved is read back by the next run's PEGameController.
	[Fact]
	public void SavedProgressIsReadBackAfterARestart()
	{
		// Progress and volumes change in one run. The restart must bring back a new controller
		// holding the same values, set the mixer from the saved music level, and keep Level2_06,
		// one past platform 4, locked.
		PEGameController gc = Menu(g => { g.SetDiscoveredChapter(2); g.SetMostAdvancedPlatform(4); });
		Game.SetSlider(PEValuesMapping.SLIDER_MUSIC, -30f);
		Game.SetSlider(PEValuesMapping.SLIDER_SFX, -10f);
		PEGameController next = Restart();
		Assert.NotSame(gc, next);
		Assert.Equal(2, next.GetCurrentDiscoveredChapter());
		Assert.Equal(4, next.GetMostAdvancedPlatform());
		Assert.Equal(-30f, GameObject.Find(PEValuesMapping.SLIDER_MUSIC).GetComponent<Slider>().value);
		Assert.Equal(-10f, GameObject.Find(PEValuesMapping.SLIDER_SFX).GetComponent<Slider>().value);
		float v;
		Assert.True(StartMenu().masterMixer.GetFloat(PEValuesMapping.AUDIOMIXER_PARAMETER_MVOLUME, out v));
		Assert.Equal(-30f, v);
		Assert.False(Btn("Level2_06").interactable);
	}
}
