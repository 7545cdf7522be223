using UnityEngine;
using Example;
using PlatformServices;
using Xunit;

// The chapters' special rules: secrets, the boss fight, Charon's wind, Cerberus.
public class ChapterRulesTests
{
	static PEGameController Gc { get { return PEGameController.GetInstance(); } }

	/// <summary>
	/// The default of 1.2 seconds covers one move. Longer waits (2, 2.5, 3) are passed where a
	/// death, a push or a fade must end before the next check.
	/// </summary>
	static void Step(KeyCode key, float seconds = 1.2f)
	{
		Game.Press(key);
		Game.Run(seconds);
	}

	// As TestGame.EnterChapter on platform 0 (the first layout), with the save prepared (secrets' states) before the chapter loads.
	static void Enter(string chapter, int number, System.Action save, params string[] layouts)
	{
		TestGame.ToStartMenu(layouts);
		save();
		Gc.SetCurrentChapterNumber(number);
		Gc.SetCurrentChapterName(chapter);
		Gc.SetCurrentPlatform(0);
		// Number, name and platform are set first so the fade-in opens this chapter at platform 0.
		Object.FindObjectOfType<PEGUIMenuLoader>().CallFadeIn(chapter);
		WaitForPlatform(layouts[0]); // the chapter's platform 0
	}

	static PERandomKillTile Kill(string scene, string name)
	{
		foreach (PERandomKillTile t in Object.FindObjectsOfType<PERandomKillTile>())
			if (t.name == name && t.gameObject.scene.name == scene) return t;
		return null;
	}

	static void WaitForPlatform(string scene)
	{
		TestGame.RunUntil(() => Gc.GetCurrentLevelController() != null && Gc.GetCurrentLevelController().GetCurrentPlatform() == scene
			&& Gc.GetCurrentLevelController().GetCharacter() != null && !Gc.GetCurrentLevelController().IsWaitingForRender(), 20);
		Game.Run(0.5f);
	}

	[Fact]
	public void SecretIsFoundResolvedAndLeft()
	{
		// Layouts come in pairs: a platform's scene, then its grid. After --- come lines setting
		// tiles named by letter and index, such as n1.
		TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_1, 0, 1, "ch1_platform_learnCorps", "n\nS\n---\nset n1 secretLevelNumber=0",
			"ch1_platform_secret", "o.g\nS..\n..l\n---\nset o1 comeBackChapterNumber=0 comeBackPlatformNumber=2",
			"ch1_platform_chessboard", "E\nS\n");
		// Secret states as these asserts read them: 0 not found, 1 found, 2 resolved.
		Assert.Equal(0, Gc.GetSecretLevelState(0));
		Step(KeyCode.UpArrow);
		WaitForPlatform("ch1_platform_secret");
		Assert.True(Gc.IsSecretModeOn());
		Assert.Equal(1, Gc.GetSecretLevelState(0));
		Assert.True(PlatformService.IsAchievementUnlocked(PEValuesMapping.ACH_WHAT_THIS));
		// the bad root: the launcher's boulder kills it, the secret is resolved
		Step(KeyCode.RightArrow);
		Assert.Equal(2, Gc.GetSecretLevelState(0));
		SpriteRenderer bg = GameObject.Find(PEValuesMapping.GO_BG_SECRET_MANAGER).GetComponent<SpriteRenderer>();
		// Given 2.5 seconds, the secret background must be fully opaque.
		Game.Run(2.5f);
		Assert.Equal(1f, bg.color.a);
		// the come-back tile: back to the chapter's platform it names
		Step(KeyCode.UpArrow);
		Step(KeyCode.LeftArrow);
		// comeBackPlatformNumber=2 counts from 0 over the layouts given, so it names
		// ch1_platform_chessboard.
		WaitForPlatform("ch1_platform_chessboard");
		Assert.False(Gc.IsSecretModeOn());
		Assert.Equal(PEValuesMapping.SCENENAME_CHAPTER_1, Gc.GetCurrentChapterName());
	}

	[Fact]
	public void SecretLoadsFromTheMenuBonusButton()
	{
		TestGame.Boot("ch3_platform_secret", "o\nS\n");
		Gc.SetMainMenuSeen(true);
		Gc.SetChapterSecretState(2, 2, 1);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_STARTCONTENT), 20);
		Game.Run(2f);
		// Each of the three presses gets 0.6 seconds to move the menu's selection before the next.
		for (int i = 0; i < 3; i++) { Game.Press(KeyCode.DownArrow); Game.Run(0.6f); }
		Game.Click("LevelBonus3_4");
		WaitForPlatform("ch3_platform_secret");
		Assert.True(TestGame.Loaded(PEValuesMapping.SCENENAME_SECRET));
		Assert.True(Gc.IsSecretModeOn());
		Assert.Equal(2, Gc.GetSecretPlatformNumber());
	}

	[Fact]
	public void RandomKillTileTelegraphsThenKillsOnItsTurn()
	{
		PELevelController lc = TestGame.EnterChapter(PEValuesMapping.SCENENAME_BOSS, 4, 0, "fbf_platform_stage3", "q\n.\n.\nS\n");
		Assert.True(Gc.IsBossFightModeOn());
		PERandomKillTile q = GameObject.Find("q1").GetComponent<PERandomKillTile>();
		Step(KeyCode.UpArrow);
		Assert.True(q.IsWaiting());
		Step(KeyCode.UpArrow);
		Assert.False(q.IsDeadlyThisTurn());
		// The third move meets q1 on its deadly turn, and 2.5 seconds let the death play out
		// before the checks.
		Step(KeyCode.UpArrow, 2.5f);
		Assert.DoesNotContain("corpse:", Game.Show()); // it vanishes
		Assert.Contains("character: x=0 z=0 floor=1", Game.Show());
		// a puppet corpse (f1 at x=1 z=0, death on the poison at x=1 z=1) led onto q1 at x=3 z=1 on its deadly turn dies alone
		TestGame.EnterChapter(PEValuesMapping.SCENENAME_BOSS, 4, 0, "fbf_platform_stage3", "...\n.q.\n...\n..f\nS..\n---\nset f1 tag=ArtefactPuppet\n"
			+ "set ground_1_1 tag=Poison isDeadlyToWalkOn=true\n");
		// Two seconds a move, so each push finishes before the next key.
		foreach (KeyCode k in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.UpArrow }) Step(k, 2f);
		Assert.Contains("corpse: x=2 z=1 floor=1", Game.Show());
		Step(KeyCode.UpArrow, 2.5f);
		Assert.DoesNotContain("corpse:", Game.Show());
		Assert.Contains("character: x=2 z=2 floor=1", Game.Show());
	}

	[Fact]
	public void FinalPoisonWithFireBeatsTheBossAndTheLastEndLeadsToTheCinematic()
	{
		PELevelController lc = TestGame.EnterChapter(PEValuesMapping.SCENENAME_BOSS, 4, 0, "fbf_platform_stage3", "x.\n.f\nS.\n---\nset f1 tag=ArtefactFire");
		Step(KeyCode.UpArrow);
		Assert.Equal(PEValuesMapping.ARTEFACT_FIRE, lc.GetCharacter().GetComponent<PEMainCharacter>().GetCurrentArtefact());
		Assert.False(Gc.IsBossBeaten());
		Step(KeyCode.UpArrow, 2f);
		Assert.True(Gc.IsBossBeaten());
		Assert.True(Gc.IsBossLevelFinished());
		Assert.Equal(5, Gc.GetCurrentChapterNumber());
		// the menu's final-platform button, then the last platform's end
		TestGame.Boot("fbf_platform_stage4", "E\nS\n");
		Gc.SetMainMenuSeen(true);
		Gc.SetBossAccessible(true);
		Gc.SetBossLevelFinished(true);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_STARTCONTENT), 20);
		Game.Run(2f);
		Game.Click("FinalPlatformBossButton");
		WaitForPlatform("fbf_platform_stage4");
		Assert.True(Gc.IsBossFightModeOn());
		Game.Press(KeyCode.UpArrow);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_CINEMATIC_END1), 15);
	}

	[Fact]
	public void CharonsWindPushesEveryMovableElementEveryFourthTurn()
	{
		TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_9, 8, 0, "demeter_ch9_platform_learnCharon", "....\n.B..\n....\n.S.w\n");
		PECharonManager charon = GameObject.Find("w1").GetComponent<PECharonManager>();
		Step(KeyCode.RightArrow);
		Step(KeyCode.LeftArrow);
		// Two moves in, the counter reads 3. The move after is the one the wind follows, hence its
		// 2 seconds.
		Assert.Equal(3, charon.GetCurrentState());
		Assert.Contains("character: x=0 z=2 floor=1", Game.Show());
		Assert.Contains("B1 BoxTile x=2 z=2 floor=1", Game.Show());
		Step(KeyCode.RightArrow, 2f);
		Assert.Contains("character: x=1 z=1 floor=1", Game.Show());
		Assert.Contains("B1 BoxTile x=3 z=2 floor=1", Game.Show());
		// the next wind of the sequence (N E S W) blows Est, three moves later: Left, Right, Left then pushed back
		Step(KeyCode.LeftArrow);
		Step(KeyCode.RightArrow);
		Assert.Contains("character: x=1 z=1 floor=1", Game.Show());
		Step(KeyCode.LeftArrow, 2f);
		Assert.Contains("character: x=1 z=1 floor=1", Game.Show());
		Assert.Contains("B1 BoxTile x=3 z=1 floor=1", Game.Show());
	}

	[Fact]
	public void CerberusAttacksOnItsTurnsUntilTheSecretIsResolved()
	{
		TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_9, 8, 0, "demeter_ch9_platform_learnCharon", "z.y\n..p\nSz.\n---\nset z2 currentType=puppet");
		Step(KeyCode.UpArrow);
		Step(KeyCode.UpArrow, 2.5f);
		Assert.Contains("corpse: x=2 z=2 floor=1", Game.Show());
		Assert.Contains("character: x=0 z=2 floor=1", Game.Show());
		// Demeter's root born: the chapter's secret is resolved, Cerberus sleeps (the puppet head's turn kills no more)
		Step(KeyCode.RightArrow);
		Step(KeyCode.RightArrow);
		Step(KeyCode.UpArrow, 2f);
		// The secret is read at index 8, the chapter number given to EnterChapter.
		Assert.Equal(2, Gc.GetSecretLevelState(8));
		// The same 2.5 seconds that gave a death before must now end with the character at x=0
		// z=1.
		Step(KeyCode.RightArrow, 2.5f);
		Assert.Contains("character: x=0 z=1 floor=1", Game.Show());
	}

	[Fact]
	public void SecretWallsBridgesAndEndDoorsFollowTheSecretsStates()
	{
		// secret 0 resolved, secret 1 found, secret 2 not found
		Enter(PEValuesMapping.SCENENAME_BOSS, 4, () => { Gc.SetChapterSecretState(0, 0, 2); Gc.SetChapterSecretState(1, 1, 1); },
			"fbf_platform_stage3", "rr\nuu\nss\nS.\n---\nset s1 secretLevelNumber=1\nset s2 secretLevelNumber=2\n"
			+ "set u1 linkedToSecretLevel=0\nset u2 linkedToSecretLevel=1\nset SecretBridgeManager secretsLinked=0,1");
		Step(KeyCode.UpArrow); // the found secret's wall is gone
		Assert.Contains("character: x=1 z=1 floor=1", Game.Show());
		Step(KeyCode.RightArrow); // the unfound one's stays
		Assert.Contains("character: x=1 z=1 floor=1", Game.Show());
		Step(KeyCode.UpArrow); // the end door of a resolved secret is open
		Assert.Contains("character: x=2 z=1 floor=1", Game.Show());
		Step(KeyCode.RightArrow); // of an unresolved one, closed
		Assert.Contains("character: x=2 z=1 floor=1", Game.Show());
		Step(KeyCode.UpArrow); // one secret resolved out of two: the first bridge stands, the last one is closed
		Assert.Contains("character: x=3 z=1 floor=1", Game.Show());
		Step(KeyCode.RightArrow);
		Step(KeyCode.RightArrow, 2.5f);
		Assert.Contains("character: x=0 z=1 floor=1", Game.Show()); // fell through the closed bridge
	}

	[Fact]
	public void KillPatternsRestartWithDeathAndResetAndRunOnTheCurrentPlatformOnly()
	{
		string p0 = "fbf_platform_stage3", p1 = "fbf_platform_stage1";
		TestGame.EnterChapter(PEValuesMapping.SCENENAME_BOSS, 4, 0, p0, "qq.\n.EH\n..S\n---\nset q1 isPartOfAPattern=true patternPosition=0\n"
			+ "set q2 isPartOfAPattern=true patternPosition=1", p1, "q\n.\nS\n");
		Step(KeyCode.UpArrow, 2.5f); // dies in the spikes on the wave's first turn
		Step(KeyCode.LeftArrow);
		Assert.True(Kill(p0, "q1").IsWaiting());
		Assert.False(Kill(p0, "q2").IsWaiting()); // the wave started again at its first position
		Assert.False(Kill(p1, "q1").IsWaiting()); // the next platform's tiles wait for it
		Game.Click("ResetButton");
		Game.Run(2f);
		// Reset puts the wave back before its start, so q1 waits again only after the next move.
		Assert.False(Kill(p0, "q1").IsWaiting());
		Step(KeyCode.LeftArrow);
		Assert.True(Kill(p0, "q1").IsWaiting());
		Assert.False(Kill(p0, "q2").IsWaiting());
		Step(KeyCode.UpArrow);
		WaitForPlatform(p1);
		// The next platform's wave starts fresh: q1 waits only once a move is made there.
		Assert.False(Kill(p1, "q1").IsWaiting());
		Step(KeyCode.UpArrow);
		Assert.True(Kill(p1, "q1").IsWaiting());
	}

	[Fact]
	public void DemeterSecretIsFoundAndResolvedWithItsBackgroundAndEndTint()
	{
		TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_6, 5, 0, "demeter_ch6_platform_lac", "n\nS\n---\nset n1 secretLevelNumber=5",
			"ch1_platform_secret_demeter", "o\np\nS\n");
		Step(KeyCode.UpArrow);
		WaitForPlatform("ch1_platform_secret_demeter");
		Assert.True(TestGame.Loaded(PEValuesMapping.SCENENAME_SECRET_DEMETER));
		Assert.Equal(1, Gc.GetSecretLevelState(5));
		Assert.True(PlatformService.IsAchievementUnlocked(PEValuesMapping.ACH_FERTILE_LAND));
		GameObject bg = GameObject.Find(PEValuesMapping.GO_BG_SECRET_MANAGER);
		SpriteRenderer end = GameObject.Find("o1").GetComponentInChildren<SpriteRenderer>();
		Assert.Equal(0f, bg.GetComponent<SpriteRenderer>().color.a);
		// Demeter plants the seed: the root is born, the secret resolved, the plant background fades in and the end turns green
		Step(KeyCode.UpArrow, 3f);
		Assert.Equal(2, Gc.GetSecretLevelState(5));
		Assert.Equal(1f, bg.GetComponent<SpriteRenderer>().color.a);
		// This is an exact colour, so changing the end's green tint means changing this value too.
		Assert.Equal(new Color(0.5f, 1f, 0.4f, 1f), end.color);
		Assert.True(bg.GetComponent<PESecretDemeterBackgroundManager>().resolvedParticules[0].activeSelf);
	}
}
