using System;
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Example;
using Xunit;

// Hazards, artefacts and fire (issue 18), played with the arrow keys on text layouts (see example/LayoutsHazards.cs).
public class HazardRulesTests
{
	/// <summary>
	/// Set by every Enter and read by Move, so a second Enter in the same test replaces the
	/// controller the later moves wait on.
	/// </summary>
	static PELevelController lc;

	// The first platform's layout, then more (scene name, layout) pairs.
	static void Enter(string layout, params string[] more)
	{
		// Two slots for the first platform come before the extra pairs. With two extra strings the
		// array holds four: the fixed scene name, layout, more[0] and more[1].
		string[] all = new string[more.Length + 2];
		all[0] = "ch1_platform_learnMove";
		all[1] = layout;
		more.CopyTo(all, 2);
		lc = TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_1, 0, 0, all);
	}

	// One move, played until the turn's render is over.
	static void Move(KeyCode key)
	{
		Game.Press(key);
		// The short run lets the press be taken before the wait starts. Otherwise the wait could
		// end at once, because its condition already holds from the previous turn.
		Game.Run(0.2f);
		// The wait also needs a character to exist, so a turn that ends in a death is over only
		// once a character is back. The limit is 15.
		TestGame.RunUntil(() => !lc.IsWaitingForRender() && lc.GetCharacter() != null, 15);
		// This extra time lets the next press start from a settled turn.
		Game.Run(0.3f);
	}

	static void Moves(params KeyCode[] keys)
	{
		foreach (KeyCode k in keys) Move(k);
	}

	// The player's view holds every given line.
	static void See(params string[] parts)
	{
		string s = Game.Show();
		// The message carries the whole view, so a failure shows what was there instead.
		foreach (string p in parts) Assert.True(s.Contains(p), "missing \"" + p + "\" in\n" + s);
	}

	[Fact]
	public void PoisonKillsAtOnceOrAfterTheDelayAndTheEndTileClearsIt()
	{
		// d at x=1 z=1, S at x=0 z=1, instant poison at x=1 z=0, E at x=3 z=0
		Enter("...\n..E\n...\n.d.\n.S.\n---\nset ground_1_0 tag=Poison isDeadlyToWalkOn=true\n");
		Moves(KeyCode.RightArrow, KeyCode.UpArrow);
		See("corpse: x=1 z=0 floor=1", "character: x=0 z=1 floor=1");
		Moves(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow);
		See("character: x=3 z=1 floor=1");
		// The character has walked over the delayed poison and is still standing, so it is
		// poisoned but not yet dead.
		Assert.True(lc.GetCharacter().GetComponent<PEMainCharacter>().IsPoisoned());
		Move(KeyCode.UpArrow);
		See("corpse: x=4 z=1 floor=1", "character: x=0 z=1 floor=1");
		// poisoned again, the end tile reached on the death turn: the poison is cleared and the platform left
		Moves(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow);
		// This is pressed without Move, and the wait is on the platform number instead, because
		// this move leaves the platform.
		Game.Press(KeyCode.RightArrow);
		TestGame.RunUntil(() => lc.GetCurrentPlatformNumber() == 1, 10);
		See("corpses left: 3");
	}

	[Fact]
	public void ArtefactsTakenBesideThemChangeWhatTheCorpseDoes()
	{
		// stone: f at x=1 z=2, H at x=1 z=0, water x=2 z=1, lava x=2 z=0, E x=3 z=1
		Enter(".E.\n.WL\nf.H\n.S.\n", "ch1_platform_learnCorps", "....\n....\nf..f\nHS..\n---\nset f1 tag=ArtefactFire\nset f2 tag=ArtefactPuppet\nset ground_1_1 tag=Poison isDeadlyToWalkOn=true\n");
		Move(KeyCode.UpArrow);
		Assert.Equal(PEValuesMapping.ARTEFACT_STONE, lc.GetCharacter().GetComponent<PEMainCharacter>().GetCurrentArtefact());
		Moves(KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow);
		See("character: x=0 z=1 floor=1", "corpses left: 3"); // the stone corpse broke on the spikes
		Moves(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow);
		See("character: x=2 z=1 floor=1"); // on the stone corpse in the water
		Moves(KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.RightArrow);
		See("character: x=2 z=0 floor=1"); // on the stone corpse in the lava
		Moves(KeyCode.LeftArrow);
		Game.Press(KeyCode.UpArrow);
		TestGame.RunUntil(() => lc.GetCurrentPlatformNumber() == 1 && lc.GetCharacter() != null && !lc.IsWaitingForRender(), 10);
		Game.Run(1f);
		// fire: f1 at x=1 z=3, spikes at x=0 z=3; puppet: f2 at x=1 z=0, poison at x=1 z=1; S at x=0 z=2
		Moves(KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.RightArrow);
		See("character: x=0 z=0 floor=1", "corpses left: 3"); // the fire corpse burnt away
		Moves(KeyCode.LeftArrow, KeyCode.UpArrow);
		See("corpse: x=1 z=1 floor=1");
		Move(KeyCode.UpArrow);
		See("character: x=1 z=2 floor=1", "corpse: x=2 z=1 floor=1"); // the puppet corpse copies the move
	}

	[Fact]
	public void ArrowTrapsKillBreakBoxesOnTheFourthHitAndStopAtClosedDoorsAndStoneCorpses()
	{
		// trap at x=4 z=2 firing Sud along z=2; box at x=3 z=1; closed door on the path at x=1; S at x=0 z=0
		Enter("a..\nbB.\nb..\ne..\nb.S\n---\nset e1 open=false\nset a1 frequency=2\n", "ch1_platform_learnCorps", "...\n.c.\n.b.\n.bS\n---\nset c1 pattern=0S\n");
		Moves(KeyCode.LeftArrow, KeyCode.LeftArrow);
		See("character: x=0 z=2 floor=1", "corpses left: 3"); // behind the closed door
		Moves(KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.LeftArrow);
		See("corpse: x=2 z=2 floor=1", "character: x=0 z=0 floor=1");
		Moves(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.LeftArrow);
		// the trap fires every other turn: three damage stages, then the fourth hit breaks the box
		PEBoxElement box = GameObject.Find("B1").GetComponent<PEBoxElement>();
		// stages keeps the highest damage seen plus one. If damage 0, 1 and 2 are read, stages is
		// 3.
		int stages = 0, moves = 0;
		// The loop ends when the box is gone or after 12 moves. Right and left alternate, so every
		// second move puts the character back where it started.
		for (; moves < 12 && box != null; moves++)
		{
			// Damage is read before each move, so the hit that breaks the box is never read here,
			// and only null ends the loop.
			stages = Math.Max(stages, box.GetCurrentDamage() + 1);
			Move(moves % 2 == 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
		}
		Assert.Equal(3, stages);
		Assert.DoesNotContain("B1", Game.Show()); // broken by the fourth hit
		// trap at x=1 z=3 firing Est each turn along x=1, a bad root on its path at z=1; stone artefact at x=0 z=3; S at x=0 z=0
		Enter("....\nabtb\nf..S\n---\nset a1launcher flipX=true\n");
		Move(KeyCode.LeftArrow);
		Assert.DoesNotContain("t1 BadRoot", Game.Show()); // killed by the first arrow
		Moves(KeyCode.LeftArrow, KeyCode.UpArrow);
		See("corpse: x=1 z=2 floor=1", "character: x=0 z=0 floor=1");
		// a stone corpse on the path stops the arrows: standing behind it is safe
		Moves(KeyCode.UpArrow, KeyCode.LeftArrow);
		See("character: x=1 z=1 floor=1", "corpses left: 2");
	}

	[Fact]
	public void Arrow360FiresOnItsPatternsTurnsThenTurns()
	{
		// 360 trap at x=1 z=2 (pattern: Nord, Est, idle), paths Nord (z=2) and Est (x=1); S at x=0 z=3
		Enter(".b..\n.b..\n.cbb\nS...\n---\nset c1 pattern=NE0\n");
		Moves(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.RightArrow);
		See("character: x=2 z=2 floor=1", "corpses left: 3"); // in the Nord line on the idle turn
		Move(KeyCode.UpArrow);
		See("corpse: x=3 z=2 floor=1", "character: x=0 z=3 floor=1"); // turned back Nord: shot
		Moves(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.UpArrow);
		See("character: x=1 z=1 floor=1", "corpses left: 2"); // in the Est line on a Nord turn
		Move(KeyCode.RightArrow);
		See("corpse: x=1 z=0 floor=1", "character: x=0 z=3 floor=1");
	}

	[Fact]
	public void BouldersComeEachTurnKillBadRootsAndFallOffTheEdge()
	{
		// launcher at x=3 z=2 rolling Sud along z=2 onto a bad root at x=0 z=2; S at x=0 z=0
		Enter("g..\n...\n...\nl.S\n");
		Move(KeyCode.UpArrow);
		See("BolderEnemies x=1 z=2 floor=1", "l1 BadRoot");
		Moves(KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.RightArrow);
		string s = Game.Show();
		Assert.DoesNotContain("l1", s);
		// Split gives one more part than there are matches. For example, two matches give three
		// parts, so 3 - 1 = 2.
		Assert.Equal(2, s.Split("BolderEnemies").Length - 1); // the ones past the root fell off the edge
	}

	[Fact]
	public void BouldersKillRemoveCorpsesAndMissWhoStepsInBehindThem()
	{
		// launcher at x=3 z=2 rolling Sud along z=2 every other turn onto a wall at x=0; S at x=0 z=0
		Enter("g..\n...\n...\n#.S\n---\nset g1 frequency=2\n");
		Move(KeyCode.UpArrow);
		See("BolderEnemies x=1 z=2 floor=1");
		Moves(KeyCode.LeftArrow, KeyCode.LeftArrow);
		See("corpse: x=1 z=2 floor=1", "character: x=0 z=0 floor=1"); // hit against the wall
		Moves(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.LeftArrow);
		See("corpses left: 3"); // the next boulder took the corpse away
		Assert.DoesNotContain("BolderEnemies", Game.Show());
		// stepping into the launcher's exit as a boulder comes out: it rolls on, ahead of the character
		Move(KeyCode.LeftArrow);
		See("character: x=2 z=2 floor=1", "BolderEnemies x=1 z=2 floor=1");
		Move(KeyCode.RightArrow);
		Assert.DoesNotContain("BolderEnemies", Game.Show()); // broke on the wall
		// a puppet corpse (f1 at x=2 z=1, death on the poison at x=1 z=2) led into a boulder: knocked back onto the box pushed
		// into the water at x=0 z=2, not into the water, and taken away; the character's move is played
		Enter("g..\n...\n.f.\n...\nWBS\n---\nset g1 frequency=4\nset f1 tag=ArtefactPuppet\nset ground_1_2 tag=Poison isDeadlyToWalkOn=true\n");
		Moves(KeyCode.LeftArrow, KeyCode.UpArrow);
		// This is taken after the death, so the character here is the one that will lead the
		// puppet corpse.
		IsoTransform puppet = lc.GetCharacter().GetComponent<IsoTransform>();
		Move(KeyCode.LeftArrow);
		See("corpse: x=1 z=2 floor=1", "BolderEnemies x=2 z=2 floor=1");
		Move(KeyCode.UpArrow);
		See("character: x=1 z=0 floor=1", "corpses left: 3");
		// Positions are floats, so x is rounded before it is compared with the tile.
		Assert.Equal(0, (int)Math.Round(puppet.Position.x));
		// A y above half a floor height means it rests on the box and did not sink through it.
		Assert.True(puppet.Position.y > Layouts.FloorHeight / 2, "sank through the box");
	}

	[Fact]
	public void BouldersBreakGeneratedBoxesLeaveActivatorsAndDestroyEachOther()
	{
		// Sud launchers at x=3 z=3 (over an activator at x=1 z=3 linked to a closed door) and x=3 z=1 (onto a box generator at x=1 z=1);
		// an Est launcher at x=0 z=4 whose boulder comes out where the first one's stands; S at x=3 z=0
		Enter("Dg.gS\n.....\n.A.h.\ng....\n---\nset g1 frequency=2\nset g3 frequency=4 hole=g3flip\nset D1 open=false\nlink A1 D1\n");
		string before = Game.Show();
		See("BoxTile x=1 z=1 floor=1");
		Move(KeyCode.DownArrow);
		See("BolderEnemies x=1 z=3 floor=1", "BoxTile x=1 z=1 floor=1");
		// The token right after the first "GeneratedBox" is compared before and after the move. A
		// different token means the box was replaced by a new one.
		Assert.NotEqual(before.Split("GeneratedBox")[1].Split(' ')[0], Game.Show().Split("GeneratedBox")[1].Split(' ')[0]); // a new box
		Assert.False(GameObject.Find("D1").GetComponent<PEDoorTile>().IsOpen());
		Moves(KeyCode.UpArrow, KeyCode.DownArrow);
		string s = Game.Show();
		Assert.Equal(1, s.Split("BolderEnemies").Length - 1); // only the new one at x=1 z=3
		See("BolderEnemies x=1 z=3 floor=1");
		// Sud launchers at x=5 z=2 and x=3 z=0, the Est one at x=3 z=3 comes out onto the first one's boulder on the second turn:
		// the launcher read after it still fires; S at x=0 z=4
		Enter("..g..\n.....\n.g..g\n.....\n.....\nS....\n---\nset g2 hole=g2flip\n");
		Moves(KeyCode.UpArrow, KeyCode.DownArrow);
		See("BolderEnemies x=0 z=0 floor=1", "BolderEnemies x=1 z=0 floor=1");
	}

	[Fact]
	public void FireFromAFireCorpseRunsAlongTheCircuitAndBurnsBarrelsAndWalls()
	{
		// fire artefact at x=1 z=1, delayed poison at x=2 z=0, circuit j2 (x=5 z=0) -> j1 (x=5 z=1) -> barrel (x=5 z=2) -> wood wall (x=5 z=3);
		// j2 -> powder block M1 (x=3 z=0), pushed on the way into the spike hole at x=4 z=0 -> j3 (x=4 z=1), which is
		// connected to nothing; an unconnected circuit j4 at x=3 z=1, a bad root at x=4 z=2; S at x=0 z=0
		Enter("kijj\n.ljH\n..jM\n...d\n..f.\n...S\n---\nset f1 tag=ArtefactFire\nset j2 connectWest=true connectSud=true\nset j1 connectWest=true connectEst=true\nset M1 connectWest=true\n");
		Moves(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow);
		See("M1 PowderCircMovable x=4 z=0 floor=0");
		Moves(KeyCode.UpArrow, KeyCode.UpArrow);
		See("character: x=0 z=0 floor=1");
		// The name is passed as the message, so a failure says which tile did not burn.
		foreach (string j in new[] { "j2", "j1", "M1", "j3" }) Assert.True(GameObject.Find(j).GetComponent<PEFireCircuitGroundTile>().IsBurned(), j);
		Assert.False(GameObject.Find("j4").GetComponent<PEFireCircuitGroundTile>().IsBurned());
		Moves(KeyCode.UpArrow, KeyCode.DownArrow);
		string s = Game.Show();
		Assert.DoesNotContain("i1", s);
		Assert.DoesNotContain("k1", s);
		Assert.DoesNotContain("l1", s); // the bad root beside the barrel
	}
}
