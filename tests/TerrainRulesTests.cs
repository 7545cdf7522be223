using System;
using System.Linq;
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Example;
using UnityEngine.SceneManagement;
using Xunit;

// The switch and terrain tiles' rules (issue 17), met with the arrow keys on small platforms of chapter 1.
public class TerrainRulesTests
{
	const KeyCode Up = KeyCode.UpArrow, Down = KeyCode.DownArrow, Left = KeyCode.LeftArrow, Right = KeyCode.RightArrow;
	const string Platform = "ch1_platform_learnMove";
	PELevelController lc;

	void Enter(string layout)
	{
		lc = TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_1, 0, 0, Platform, layout);
	}

	// One turn: the key, then the render until the next move is accepted.
	void Go(params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
		{
			Game.Press(k);
			// Waits for the render to end and for a character to exist, which after a death may
			// take some frames.
			TestGame.RunUntil(() => !lc.IsWaitingForRender() && lc.GetCharacter() != null, 20);
			Game.Run(0.1f);
		}
	}

	string Char()
	{
		Vector3 p = lc.GetCharacter().GetComponent<IsoTransform>().Position;
		// Positions are floats, so they are rounded to whole tiles before being compared.
		return (int)Math.Round(p.x) + "," + (int)Math.Round(p.z);
	}

	// An object of the current platform (the platforms ahead are loaded too, with names of their own layouts).
	static GameObject Obj(string name)
	{
		foreach (GameObject go in SceneManager.GetSceneByName(Platform).GetRootGameObjects())
			if (go.name == name && go.activeInHierarchy) return go;
		return null;
	}
	static string At(string name)
	{
		GameObject go = Obj(name);
		if (go == null) return "gone";
		Vector3 p = go.GetComponent<IsoTransform>().Position;
		return (int)Math.Round(p.x) + "," + (int)Math.Round(p.z);
	}
	static PEElementInfo Info(string name) { return Obj(name).GetComponent<PEElementInfo>(); }
	/// <summary>
	/// Counts corpses in every loaded scene, not only this platform's.
	/// </summary>
	static int Corpses() { return UnityEngine.Object.FindObjectsOfType<PEElementInfo>().Count(i => i.tag == PEValuesMapping.TAG_CORPS); }

	[Fact]
	public void ActivatorTogglesItsDoorWhileSomethingStandsOnIt()
	{
		// B1 stands on A2 (x=0 z=1) when the platform loads: D2 (x=2 z=1) opens, at load and again after a reset
		Enter("BE\n.D\nD.\n.A\nAS\n---\nlink A1 D1\nlink A2 D2\nset D1 open=false\nset D2 open=false\non B1 A2");
		PEDoorTile door = Obj("D1").GetComponent<PEDoorTile>();
		Assert.True(Obj("D2").GetComponent<PEDoorTile>().IsOpen());
		Go(Up);
		Assert.Equal("1,0", Char());
		Assert.True(door.IsOpen());
		Go(Up);
		// Leaving A1 closes D1 again, so the third Up is refused at (2,0).
		Assert.False(door.IsOpen());
		Go(Up);
		Assert.Equal("2,0", Char());
		Game.Click("ResetButton");
		Game.Run(2f);
		// After the reset B1 is back on A2, so D2 is open for the path through (2,1).
		Go(Up, Left, Up);
		Assert.Equal("2,1", Char());
	}

	[Fact]
	public void DoorClosingOnABoxCrushesIt()
	{
		// the box is pushed into the open door, then the character steps on the activator: the door closes on the box
		Enter("D.\nB.\n.A\nS.\n---\nlink A1 D1");
		Go(Up, Up);
		Assert.Equal("3,1", At("B1"));
		Go(Down, Right);
		Assert.False(Obj("D1").GetComponent<PEDoorTile>().IsOpen());
		Assert.Equal("gone", At("B1"));
	}

	[Fact]
	public void DoorClosingOnTheCharacterCrushesIt()
	{
		// a box pushed onto A opens D1; the character steps into the doorway as a boulder breaks the box: the door closes on it
		Enter("g..\n...\nABS\n#D.\n---\nlink A1 D1\nset D1 open=false\nset g1 frequency=3");
		PEDoorTile door = Obj("D1").GetComponent<PEDoorTile>();
		Go(Left);
		Assert.True(door.IsOpen());
		GameObject first = lc.GetCharacter();
		Go(Down);
		Assert.False(door.IsOpen());
		Assert.Equal("gone", At("B1"));
		Assert.Equal("1,0", Char());
		Assert.NotSame(first, lc.GetCharacter());
		Assert.Equal(1, Corpses());
		Go(Up);
		Assert.Equal(0, Corpses()); // crushed: no corpse is left in the doorway
	}

	[Fact]
	public void BridgesOpenWithTheActivatorAndAreDeadlyClosed()
	{
		// a box pushed onto A opens F1; closed: F2 over void, F3 over water, F4 over lava
		Enter("FFFF\n.ABS\n....\n---\nlink A1 F1\nset F1 open=false\nset F2 open=false\nset F3 open=false underVoid=false underWater=true\nset F4 open=false underVoid=false underLava=true");
		Go(Left);
		Assert.True(Obj("F1").GetComponent<PEBridgeTile>().IsOpen());
		GameObject first = lc.GetCharacter();
		Go(Up);
		Assert.Equal("1,0", Char());
		Assert.NotSame(first, lc.GetCharacter());
		first = lc.GetCharacter();
		Go(Up);
		Assert.Equal("1,0", Char());
		Assert.NotSame(first, lc.GetCharacter());
		Go(Down, Left, Left, Left, Up, Up);
		Assert.Equal("2,3", Char());
		Go(Right);
		Assert.Equal("2,3", Char()); // the first step onto a closed void bridge wobbles
		Go(Right);
		Assert.Equal("1,0", Char());
	}

	[Fact]
	public void SpikeHolesKillAndAreFilledByTheCorpseUntilItVanishes()
	{
		// H4 is at (2,0), J1 at (3,0), H5 at (1,1) and H3 at (2,1). Deaths happen in H4, J1, H5
		// and then H3.
		Enter("H.\nHJ\nHH\nHB\nS.");
		Go(Right, Up, Up);
		Assert.Equal("gone", At("B1")); // a pushed box breaks in the spikes, the hole stays armed
		Assert.Equal(1, Corpses());
		Assert.False(Info("H4").isDeadlyToWalkOn); // the corpse fills it
		Go(Right, Up, Up, Up);
		Assert.Equal(2, Corpses()); // J1, a double spike hole, kills too
		Assert.False(Info("J1").isDeadlyToWalkOn);
		Go(Up, Up, Up, Up);
		Assert.Equal(3, Corpses()); // the fourth death took the oldest corpse away: H4 is armed again
		Assert.True(Info("H4").isDeadlyToWalkOn);
		Assert.False(Info("H3").isDeadlyToWalkOn);
	}

	[Fact]
	public void GroundBreaksOnceLeftIntoVoidWaterLavaOrSpikes()
	{
		// G1, O1, U1 and V1 turn into a hole, still water, lava and spikes once the character
		// steps off them.
		Enter("...\nGOU\nSV.");
		Go(Up, Up);
		Assert.True(Obj("G1").GetComponent<PEGroundBreakTile>().IsBreaked());
		Go(Down);
		Assert.Equal("2,2", Char()); // wobbles at the broken edge
		Go(Down);
		Assert.Equal("0,2", Char());
		Go(Right, Up, Up, Right, Down, Down);
		Assert.Equal(PEValuesMapping.TAG_SPIKE_HOLE_TILE, Obj("V1").tag);
		Assert.Equal(PEValuesMapping.TAG_STILL_WATER_TILE, Obj("O1").tag);
		Assert.Equal(PEValuesMapping.TAG_LAVA, Obj("U1").tag);
		GameObject first = lc.GetCharacter();
		Go(Up);
		Assert.Equal("0,2", Char()); // burnt in the lava
		Assert.NotSame(first, lc.GetCharacter());
		Go(Right);
		Assert.Equal("0,2", Char()); // killed on the spikes: the corpse fills them
		Assert.False(Info("V1").isDeadlyToWalkOn);
		Go(Right);
		Assert.Equal("0,1", Char());
		first = lc.GetCharacter();
		Go(Up);
		Assert.Equal("0,2", Char()); // drowned
		Assert.NotSame(first, lc.GetCharacter());
		Assert.True(Info("U1").isDeadlyToWalkOn); // the lava burnt its corpse: still deadly
	}

	[Fact]
	public void TeleporterSendsTheCharacterAndBringsBackWhatStandsThere()
	{
		// T1 is at (3,1) and T2 at (0,0). Stepping onto T2 swaps the character with the box on T1.
		Enter("T\nB\n.\nST\n---\ntp T1 T2");
		Go(Up, Up);
		Assert.Equal("3,1", At("B1"));
		Go(Down, Down, Right);
		Assert.Equal("3,1", Char());
		Assert.Equal("0,0", At("B1"));
	}

	[Fact]
	public void IceSlidesTheCharacterAndBoxesUntilGroundOrVoid()
	{
		Enter("..\n.I\nIII\nIBI\nS..");
		Go(Up);
		Assert.Equal("3,2", Char());
		Go(Down, Right, Up);
		Assert.Equal("4,1", At("B1"));
		Assert.Equal("1,1", Char());
		Go(Right);
		Assert.Equal("0,2", Char()); // slid off the ice into the void
	}

	[Fact]
	public void RiverKillsAndCarriesABoxAndWhatStandsOnItUntilTheyFallOff()
	{
		Enter("...\nSBv\n.Bv\n<<<");
		Go(Right, Up);
		Assert.Equal("1,0", At("B1")); // pushed in at 2,0, drifted one tile
		Go(Down, Down);
		Assert.Equal("0,1", At("B2")); // pushed onto B1 as it drifted there
		Assert.Equal(1, Info("B2").Floor);
		Go(Right);
		Assert.Equal("0,2", At("B1"));
		Assert.Equal("0,2", At("B2")); // carried
		Assert.Equal("2,2", Char()); // drowned at 1,0, back on the start
		Go(Right);
		Assert.Equal("gone", At("B1")); // fell off the river's end
		Assert.Equal("gone", At("B2")); // with what it carried
	}

	[Fact]
	public void StillWaterAndLavaKillAndSinkBoxes()
	{
		Enter("W.\nWL\nBB\nS.");
		Go(Up, Up);
		// The box pushed into W2 at (2,1) sinks and becomes ground to stand on.
		Assert.Equal("2,1", Char()); // on the box sunk in W2
		Go(Up);
		Assert.Equal("0,1", Char());
		Go(Right, Up);
		Assert.Equal("gone", At("B2")); // burnt in the lava
		GameObject first = lc.GetCharacter();
		Go(Up);
		Assert.Equal("0,1", Char());
		Assert.NotSame(first, lc.GetCharacter());
	}

	[Fact]
	public void CheckpointWallEndAndLevelNumber()
	{
		// E is at (3,1), the wall at (3,0), C at (2,1) and H at (2,0). Once the corpse fills H,
		// the wall is what stops the step.
		Enter("E#\nCH\n.N\nS.");
		Assert.True(Obj("N1").GetComponent<PELevelNumberTile>().lvl_1.activeSelf);
		Go(Up, Up, Right);
		Assert.Equal("2,1", Char()); // respawned on the checkpoint
		Go(Right, Up);
		Assert.Equal("2,0", Char()); // the wall
		Go(Left, Up);
		TestGame.RunUntil(() => lc.GetCurrentPlatformNumber() == 1, 20);
	}
}
