/*
 * Plays single platforms of chapter 1 with arrow keys on layouts written as text, then checks the
 * character's tile, boxes, corpses and saved progress through the Game.Show dump. Key presses a
 * key and waits long enough for a step to finish; longer waits cover a death, a respawn or a
 * platform change. Character and Corpses pull the needed lines out of the dump with regular
 * expressions. Coordinates count x up the text rows from the last one and z leftwards from the
 * right column, so the S in "E\n.\nS\n" is at x=0 z=0.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Example;
using Xunit;

// Playing a platform (issue 12) with the arrow keys, on layouts; text up = Nord (+x), text right = Est (-z).
public class PlatformTests
{
	const string Ch1 = PEValuesMapping.SCENENAME_CHAPTER_1;
	static PEGameController Gc { get { return PEGameController.GetInstance(); } }

	static void Key(KeyCode k, float wait = 1.2f) { Game.Press(k); Game.Run(wait); }

	/// <summary>
	/// Text after "character: " on its line of the dump, such as "x=1 z=0 floor=1". It is an empty
	/// string when no such line exists.
	/// </summary>
	static string Character() { return Regex.Match(Game.Show(), "character: (.*)").Groups[1].Value.Trim(); }

	/// <summary>
	/// Counts corpse lines in the dump; bodies that sank in water are not listed.
	/// </summary>
	static int Corpses() { return Regex.Matches(Game.Show(), "corpse: ").Count; }

	[Fact]
	public void EnteringAChapterPutsTheCharacterOnTheStartTile()
	{
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", "E\n.\nS\n", "ch1_platform_learnCorps", "E\n.\nB\nS\n");
		Assert.True(TestGame.Loaded("ch1_platform_learnMove"));
		// The single-column layout puts S at x=0 z=0, so one up gives x=1.
		Assert.Equal("x=0 z=0 floor=1", Character());
		// only the current platform is listed, not the preloaded next one with its box
		Assert.DoesNotContain("box", Game.Show().ToLowerInvariant());
		Key(KeyCode.UpArrow);
		Assert.Equal("x=1 z=0 floor=1", Character());
	}

	[Fact]
	public void MovesOneTileRefusedByAWallAndWobblesBeforeFallingIntoTheVoid()
	{
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", ".#\nS.\n");
		// S at x=0 z=1; up to (1,1); the wall at (1,0) refuses a move right
		Key(KeyCode.UpArrow);
		Assert.Equal("x=1 z=1 floor=1", Character());
		Key(KeyCode.RightArrow);
		Assert.Equal("x=1 z=1 floor=1", Character());
		// Up from (1,1) leaves the grid. This first step into the void only wobbles, keeping the
		// character and leaving no corpse. The second, given three seconds, kills it, and the new
		// character stands back at the start (0,1).
		Key(KeyCode.UpArrow);
		Assert.Equal("x=1 z=1 floor=1", Character());
		Assert.Equal(0, Corpses());
		PEMainCharacter body = Gc.GetCurrentLevelController().GetCharacter().GetComponent<PEMainCharacter>();
		Key(KeyCode.UpArrow, 3f);
		Assert.True(body.IsACorps());
		Assert.Equal("x=0 z=1 floor=1", Character());
	}

	[Fact]
	public void PushesABoxThenAChainOfBoxesUntilAWall()
	{
		// Rows from the top give the wall at x=5, boxes at x=3 and x=1, and the start at x=0. The
		// first up pushes the lower box, listed as B2, to x=2. The second pushes it to x=3, and it
		// pushes B1 to x=4. The third would push B1 into the wall, so the chain and the character
		// stay.
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", "#\n.\nB\n.\nB\nS\n");
		Key(KeyCode.UpArrow);
		Assert.Contains("element: B2 " + PEValuesMapping.TAG_BOX_TILE + " x=2 z=0", Game.Show());
		Key(KeyCode.UpArrow);
		string s = Game.Show();
		Assert.Contains("x=2 z=0 floor=1", Character());
		Assert.Contains("B2 " + PEValuesMapping.TAG_BOX_TILE + " x=3 z=0", s);
		Assert.Contains("B1 " + PEValuesMapping.TAG_BOX_TILE + " x=4 z=0", s);
		Key(KeyCode.UpArrow);
		Assert.Equal("x=2 z=0 floor=1", Character());
		Assert.Contains("B1 " + PEValuesMapping.TAG_BOX_TILE + " x=4 z=0", Game.Show());
	}

	[Fact]
	public void DeathsLeaveCorpsesRespawnAtTheCheckpointAndTheFourthRemovesTheOldest()
	{
		// holes at (1,2) (2,2) (2,1) (2,0), checkpoint (1,1), water (1,0), start (0,1)
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", "HHH\nHCW\n S\n");
		// Up to the checkpoint (1,1), then west into the hole at (1,2) leaves the first corpse and
		// respawns at the checkpoint. Then east into water at (1,0), up into (2,1), west onto the
		// first body and up into (2,2): three corpses.
		Key(KeyCode.UpArrow);
		Key(KeyCode.LeftArrow, 2.5f);
		Assert.Contains("corpse: x=1 z=2 floor=0", Game.Show());
		Assert.Equal("x=1 z=1 floor=1", Character());
		Key(KeyCode.RightArrow, 2.5f); // drowned: the body sinks and leaves the line
		Assert.Equal("x=1 z=1 floor=1", Character());
		Key(KeyCode.UpArrow, 2.5f);
		Key(KeyCode.LeftArrow); // over the first body
		Key(KeyCode.UpArrow, 2.5f);
		Assert.Equal(3, Corpses());
		// Up onto the corpse at (2,1), then east into (2,0). The fourth body removes the oldest at
		// (1,2), and down from the checkpoint ends on the start (0,1).
		Key(KeyCode.UpArrow);
		Key(KeyCode.RightArrow, 2.5f); // a fourth body: the oldest vanishes (gone from the map after the next turn)
		Key(KeyCode.DownArrow);
		string s = Game.Show();
		Assert.Equal(3, Corpses());
		Assert.DoesNotContain("corpse: x=1 z=2", s);
		Assert.DoesNotContain("corpse: x=1 z=0", s);
		Assert.Contains("corpse: x=2 z=0", s);
		Assert.Contains("corpses left: 0", s);
		Assert.Equal("x=0 z=1 floor=1", Character());
	}

	[Fact]
	public void CorpseColourFollowsItsAge()
	{
		// Three deaths from the start (0,1): straight up into (1,1), then via (0,2) into (1,2),
		// then via (0,0) into (1,0).
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", "HHH\n.S.\n");
		PEMainCharacter[] bodies = new PEMainCharacter[3];
		KeyCode[] sideways = { KeyCode.None, KeyCode.LeftArrow, KeyCode.RightArrow };
		for (int i = 0; i < 3; i++)
		{
			bodies[i] = Gc.GetCurrentLevelController().GetCharacter().GetComponent<PEMainCharacter>();
			if (i > 0) Key(sideways[i]);
			Key(KeyCode.UpArrow, 2.5f);
			Assert.True(bodies[i].IsACorps());
		}
		// Colours run by age: the first body takes corpsColors[3], the second [2], the newest [1],
		// and the living character [0].
		for (int i = 0; i < 3; i++) Assert.Equal(bodies[i].corpsColors[3 - i], bodies[i].GetComponent<SpriteRenderer>().color);
		Assert.Equal(bodies[0].corpsColors[0], Gc.GetCurrentLevelController().GetCharacter().GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void TheEndTileLoadsTheNextPlatformAndSavesTheProgress()
	{
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", "E\nS\n", "ch1_platform_learnCorps", "E\n.\nS\n");
		// Three seconds cover reaching E and loading the next platform. It becomes platform 1 in
		// the level and in the save, including the most advanced.
		Key(KeyCode.UpArrow, 3f);
		PELevelController lc = Gc.GetCurrentLevelController();
		Assert.Equal(1, lc.GetCurrentPlatformNumber());
		Assert.Equal(1, Gc.GetCurrentPlatform());
		Assert.Equal(1, Gc.GetMostAdvancedPlatform());
		Key(KeyCode.UpArrow);
		Assert.Equal("x=1 z=0 floor=1", Character());
	}

	[Fact]
	public void TheLastPlatformFinishesTheChapterAndTheMenuShowsTheNextOne()
	{
		// Platform 10 acts as chapter 1's last. Its end returns to the start menu on chapter 2
		// with platform 0, the screens resting on chapter 2's height of 2160.
		TestGame.EnterChapter(Ch1, 0, 10, "ch1_platform_allmec", "E\nS\n");
		Gc.SetDiscoveredChapter(1);
		Key(KeyCode.UpArrow, 1f);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_START), 10);
		Game.Run(2f);
		Assert.Equal(2, Gc.GetCurrentDiscoveredChapter());
		Assert.Equal(1, Gc.GetCurrentFinishedChapter());
		Assert.Equal(1, Gc.GetCurrentChapterNumber());
		Assert.Equal(0, Gc.GetCurrentPlatform());
		Assert.False(TestGame.Loaded(Ch1));
		Assert.Equal(2160f, GameObject.Find("Screens").transform.localPosition.y);
	}

	[Fact]
	public void ResetClearsCorpsesReturnsToTheStartAndShowsHelpAfterEnoughResets()
	{
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", "E\n.\nH\nS\n");
		// Up into the hole at x=1 leaves a corpse, then the respawned character walks onto it.
		// Each of four resets clears corpses and returns to x=0; the help button is hidden before
		// each reset and shown after the fourth.
		Key(KeyCode.UpArrow, 2.5f);
		Key(KeyCode.UpArrow);
		Assert.Equal(1, Corpses());
		Assert.Equal("x=1 z=0 floor=1", Character());
		GameObject help = Object.FindObjectOfType<PEGUIIngameController>().helpButton;
		for (int i = 1; i <= 4; i++)
		{
			Assert.False(help.activeSelf);
			Game.Click("ResetButton");
			Game.Run(2f);
			Assert.Equal(0, Corpses());
			Assert.Equal("x=0 z=0 floor=1", Character());
		}
		Assert.True(help.activeSelf);
	}

	[Fact]
	public void BackToMenuPlaysTheDepartureThenOpensTheMenuOnTheChapter()
	{
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", "E\n.\nS\n");
		// Right after the click the chapter is still loaded while the departure plays. The menu
		// then opens on chapter 1's screen at 1080.
		Game.Click("BackButton");
		Assert.True(TestGame.Loaded(Ch1));
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_START) && !TestGame.Loaded(Ch1), 10);
		Game.Run(2f);
		Assert.Equal(1080f, GameObject.Find("Screens").transform.localPosition.y);
	}

	[Fact]
	public void HelpReplaysTheSolutionThenComesBackToThePlatform()
	{
		// chapter_1 platform 1's solution is "NNENNEEEEEEE": this layout leads it from the start (0,8) to the end (4,0)
		TestGame.EnterChapter(Ch1, 0, 1, "ch1_platform_learnCorps", " .......E\n .\n..\n.\nS\n");
		// Four resets show the help button, which loads the solution scene and switches solution
		// mode on.
		for (int i = 0; i < 4; i++) { Game.Click("ResetButton"); Game.Run(2f); }
		Game.Click("Help");
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_SOLUTION), 10);
		Assert.True(Gc.IsSolutionModeOn());
		// Smallest z reached while the replay runs, starting at the start column 8. A value of at
		// most 1 shows the walk got near the end at z=0 before the replay scene closed and chapter
		// 1 came back.
		float minZ = 8;
		TestGame.RunUntil(() =>
		{
			GameObject ch = Gc.GetCurrentLevelController() != null ? Gc.GetCurrentLevelController().GetCharacter() : null;
			if (ch != null && TestGame.Loaded(PEValuesMapping.SCENENAME_SOLUTION)) minZ = Mathf.Min(minZ, ch.GetComponent<IsoTransform>().Position.z);
			return TestGame.Loaded(Ch1) && !TestGame.Loaded(PEValuesMapping.SCENENAME_SOLUTION);
		}, 60);
		Assert.True(minZ <= 1f, "the replay walked the path: " + minZ);
		Assert.False(Gc.IsSolutionModeOn());
		TestGame.RunUntil(() => Gc.GetCurrentLevelController() != null && Gc.GetCurrentLevelController().GetCharacter() != null, 10);
		Game.Run(1f);
		Assert.Equal(1, Gc.GetCurrentLevelController().GetCurrentPlatformNumber());
		Assert.Equal("x=0 z=8 floor=1", Character());
	}

	[Fact]
	public void MovesTypedDuringARenderAreQueuedAndPlayedFaster()
	{
		TestGame.EnterChapter(Ch1, 0, 0, "ch1_platform_learnMove", ".\n.\n.\n.\n.\nS\n");
		// With a queue limit of 2, the first up starts a step; of the next three, which arrive
		// during its render, only two are kept. Time runs at double speed with moves queued, so
		// three seconds bring three steps to x=3 and the speed back to 1.
		Gc.maxMoveStack = 2;
		Game.Press(KeyCode.UpArrow);
		for (int i = 0; i < 3; i++) Game.Press(KeyCode.UpArrow);
		Assert.True(Gc.GetCurrentLevelController().IsWaitingForRender());
		Assert.Equal(2, Gc.GetCurrentLevelController().GetCharacter().GetComponent<PEMainCharacter>().GetMoveStack().Count);
		Assert.Equal(2f, Time.timeScale);
		Game.Run(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("x=3 z=0 floor=1", Character());
		// moves still queued when the character departs from the intro platform's end: the menu comes at normal speed
		TestGame.Boot("chchoice_platform_all", "E\n.\n.\nS\n");
		TestGame.RunUntil(() => Gc.GetCurrentLevelController() != null && Gc.GetCurrentLevelController().GetCharacter() != null, 20);
		Game.Run(1f);
		// Five ups on a three-step path reach the end with moves still queued, and the start menu
		// content then loads with time scale back to 1.
		for (int i = 0; i < 5; i++) Game.Press(KeyCode.UpArrow);
		Assert.Equal(2f, Time.timeScale);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_STARTCONTENT), 10);
		Assert.Equal(1f, Time.timeScale);
	}
}
