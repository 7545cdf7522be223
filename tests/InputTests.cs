/*
 * Drives the game through a simulated controller, mouse and touch swipes, then checks where the
 * character ends up, what the cursor and on-screen hints show, and which menu scene or selection
 * results. Each test starts from TestGame, either at the start menu or inside chapter 1 on the
 * Cross layout. It then alternates Game input calls with Game.Run, so that animations and timers
 * advance before each assertion. Positions are read from the text dump that Game.Show returns and
 * matched through At. Menu state is read from scene objects such as the screens' height, the
 * button navigation manager and the settings sliders.
 */
using System;
using System.IO;
using Example;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The other ways to play (issue 20): a controller, the mouse and touch, from the example's commands.
public class InputTests
{
	const string Ch1 = PEValuesMapping.SCENENAME_CHAPTER_1;
	const string Learn = "ch1_platform_learnMove";
	// the start in the middle of a 3x3 floor, the end two rows above
	const string Cross = "E..\n...\n.S.\n...\n";

	/// <summary>
	/// Builds the character line of the Game.Show dump. With x counted up the text rows and z
	/// counted leftwards from the right column, the S of Cross sits at x=1 z=1.
	/// </summary>
	static string At(int x, int z) { return "character: x=" + x + " z=" + z + " floor=1"; }

	/// <summary>
	/// Presses one pad control, then lets 0.8 seconds of game time pass so the resulting step or
	/// menu move has finished before the next assertion.
	/// </summary>
	static void Pad(InputControlType c) { Game.Pad(c); Game.Run(0.8f); }

	[Fact]
	public void AControllerIsDetectedByKindAndHidesTheIdleCursor()
	{
		TestGame.ToStartMenu();
		PEGameController gc = PEGameController.GetInstance();
		Assert.Equal(PEGameController.ControllerTypeConnected.None, gc.controllerTypeConnected);
		Game.Run(2.5f);
		Assert.True(Cursor.visible); // without a controller the menu keeps the cursor
		// Pad with no control name still connects a device. With no device name it is reported as
		// an Xbox pad; the name passed at the end of this test makes it a PlayStation one.
		Assert.Contains("Xbox controller detected", TestGame.Printed(() => Game.Pad(InputControlType.None)));
		Assert.Equal(PEGameController.ControllerTypeConnected.Xbox, gc.controllerTypeConnected);
		Game.Frame();
		Assert.False(Cursor.visible); // the mouse has not moved since the start
		// Moving the mouse brings the cursor back. It is still shown after 1.5 seconds of
		// stillness and gone after 2.5, so the idle timeout lies between the two.
		Game.Mouse(300, 200, false);
		Assert.True(Cursor.visible);
		Game.Run(1.5f);
		Assert.True(Cursor.visible);
		Game.Run(1f);
		Assert.False(Cursor.visible);
		Assert.Contains("Playstation controller detected", TestGame.Printed(() => Game.Pad(InputControlType.None, 0, "Wireless PlayStation Controller")));
		Assert.Equal(PEGameController.ControllerTypeConnected.Playstation, gc.controllerTypeConnected);
	}

	[Fact]
	public void ThePadMovesTheCharacterWithTheStickAndTheFourButtonsAndShowsItsGlyphs()
	{
		// Chapter 1 on platform 0, with the Learn platform laid out as Cross, so the character
		// starts at At(1,1) with free tiles on all four sides.
		TestGame.EnterChapter(Ch1, 0, 0, Learn, Cross);
		GameObject glyph = GameObject.Find("ResetButton").transform.Find("ControllerImage").gameObject;
		// The reset button's pad glyph stays hidden until pad input is seen. The first stick move
		// turns it on with the Xbox variant, because the pad connected by default is an Xbox one.
		Assert.False(glyph.GetComponent<Image>().enabled);
		Assert.Contains(At(1, 1), Game.Show());
		Pad(InputControlType.LeftStickUp);
		Assert.Contains(At(2, 1), Game.Show());
		Assert.True(glyph.GetComponent<Image>().enabled);
		Assert.True(glyph.transform.Find("Xbox").gameObject.activeSelf);
		Assert.False(glyph.transform.Find("Playstation").gameObject.activeSelf);
		// Each face button maps to one direction, which this walk traces: A south to (1,1), B east
		// to (1,0), X west back to (1,1), Y north to (2,1).
		Pad(InputControlType.Action1); // A: Sud
		Assert.Contains(At(1, 1), Game.Show());
		Pad(InputControlType.Action2); // B: Est
		Assert.Contains(At(1, 0), Game.Show());
		Pad(InputControlType.Action3); // X: West
		Assert.Contains(At(1, 1), Game.Show());
		Pad(InputControlType.Action4); // Y: Nord
		Assert.Contains(At(2, 1), Game.Show());
	}

	[Fact]
	public void ThePadResetsThePlatformAndAfterFourResetsShowsTheSolution()
	{
		// Right stick click resets the platform and Command asks for help. The help only opens the
		// solution once four resets have been counted.
		PELevelController lc = TestGame.EnterChapter(Ch1, 0, 0, Learn, Cross);
		Pad(InputControlType.LeftStickUp);
		// The reset sends the character from (2,1) back to the start and counts one reset; the
		// extra second lets the reset finish.
		Pad(InputControlType.RightStickClick);
		Game.Run(1f);
		Assert.Contains(At(1, 1), Game.Show());
		Assert.Equal(1, lc.GetResetCount());
		GameObject help = GameObject.Find("guiIngame").GetComponent<PEGUIIngameController>().helpButton;
		Pad(InputControlType.Command); // no help yet
		Assert.False(TestGame.Loaded(PEValuesMapping.SCENENAME_SOLUTION));
		// Three more resets make four in all, which is when the help button appears.
		for (int i = 0; i < 3; i++) { Pad(InputControlType.RightStickClick); Game.Run(1f); }
		Assert.True(help.activeSelf);
		Pad(InputControlType.Command);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_SOLUTION), 5);
	}

	[Fact]
	public void ThePadLeavesForTheMenuWhereTheStickMovesTheSelectionAndAClicksIt()
	{
		// Enters on platform 2 and records platform 3 as the most advanced, so the menu later
		// opens on Level1_04; level names count from 1 and platforms from 0.
		TestGame.EnterChapter(Ch1, 0, 2, Learn, Cross);
		PEGameController gc = PEGameController.GetInstance();
		gc.SetMostAdvancedPlatform(3);
		// Left stick click leaves for the start menu content scene. The extra 1.5 seconds lets its
		// selection settle before it is read.
		Pad(InputControlType.LeftStickClick);
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_STARTCONTENT), 10);
		Game.Run(1.5f);
		PEControllerButtonNavigationManager bm = GameObject.Find("ButtonNavigation").GetComponent<PEControllerButtonNavigationManager>();
		// the chapter's screen selects its most advanced level
		Assert.Equal("Level1_04", bm.GetCurrent().name);
		Pad(InputControlType.LeftStickLeft); // nothing left of the row's first level
		Assert.Equal("Level1_04", bm.GetCurrent().name);
		// Up from Level1_04 lands on Level1_01, so the first row ends before Level1_04. Each
		// accepted move plays the selection sound.
		Pad(InputControlType.LeftStickUp);
		Assert.Equal("Level1_01", bm.GetCurrent().name);
		Assert.Equal("selection", bm.audioSource.lastOneShot.name);
		// Holding the stick for half a second still moves only one step, so a held direction does
		// not repeat within that time.
		Game.Pad(InputControlType.LeftStickRight, 0.5f); // held: one step
		Assert.Equal("Level1_02", bm.GetCurrent().name);
		Pad(InputControlType.LeftStickRight);
		Assert.Equal("Level1_03", bm.GetCurrent().name);
		Pad(InputControlType.LeftStickRight); // level 5 and the secret are locked
		Assert.Equal("Level1_03", bm.GetCurrent().name);
		Pad(InputControlType.DPadLeft);
		Assert.Equal("Level1_02", bm.GetCurrent().name);
		// A clicks the selected level and plays the click sound. It then loads chapter 1 on
		// platform 1, the zero-based number of Level1_02.
		Pad(InputControlType.Action1);
		Assert.Equal("click", bm.audioSource.lastOneShot.name);
		TestGame.RunUntil(() => TestGame.Loaded(Ch1), 10);
		Assert.Equal(1, gc.GetCurrentPlatform());
	}

	/// <summary>
	/// Height of the stacked menu screens: -1080 for settings, 0 for the main screen and 1080 for
	/// chapter 1.
	/// </summary>
	static float ScreenY() { return GameObject.Find("Screens").transform.localPosition.y; }

	[Fact]
	public void ThePadScrollsTheMenuScreensAndSetsTheVolumesInTheSettings()
	{
		TestGame.ToStartMenu();
		Game.Pad(InputControlType.None);
		Slider music = GameObject.Find(PEValuesMapping.SLIDER_MUSIC).GetComponent<Slider>();
		Slider sfx = GameObject.Find(PEValuesMapping.SLIDER_SFX).GetComponent<Slider>();
		Pad(InputControlType.Action4); // Y: up to the settings, the music slider selected
		Assert.Equal(-1080f, ScreenY());
		Assert.Same(music, Selectable.current);
		// Each stick step moves the selected slider by 0.5. Two lefts take music to -1, and one
		// right later brings it back to -0.5 while sfx stays where it was.
		Pad(InputControlType.LeftStickLeft);
		Pad(InputControlType.LeftStickLeft);
		Assert.Equal(-1f, music.value);
		Pad(InputControlType.LeftStickDown);
		Assert.Same(sfx, Selectable.current);
		Pad(InputControlType.LeftStickLeft);
		Assert.Equal(-0.5f, sfx.value);
		Pad(InputControlType.LeftStickUp);
		Pad(InputControlType.LeftStickRight);
		Assert.Equal(-0.5f, music.value);
		Assert.Equal(-0.5f, sfx.value);
		Pad(InputControlType.Action2); // B: back to the main screen, then down to chapter 1
		Assert.Equal(0f, ScreenY());
		Pad(InputControlType.Action2);
		Assert.Equal(1080f, ScreenY());
		Pad(InputControlType.Action4);
		Assert.Equal(0f, ScreenY());
	}

	/// <summary>
	/// Waits for the menu swap to finish, then checks that the dump's scenes line lists the menu
	/// scene followed by its _content scene.
	/// </summary>
	static void MenuIs(string scene)
	{
		Game.Run(2.5f);
		Assert.Contains("scenes: " + scene + " " + scene + "_content", Game.Show());
	}

	[Fact]
	public void TheBumpersSwitchBetweenTheMenus()
	{
		TestGame.ToStartMenu();
		Pad(InputControlType.LeftBumper); // Demeter's menu opens once the boss level is finished
		MenuIs(PEValuesMapping.SCENENAME_START);
		PEGameController gc = PEGameController.GetInstance();
		// With both flags set, the bumpers reach the side menus. Left goes Start to Demeter,
		// Demeter to Start and Hades to Start; right goes Start to Hades, Demeter to Hades and
		// Hades to Demeter.
		gc.SetBossLevelFinished(true);
		gc.SetBossBeaten(true);
		Pad(InputControlType.LeftBumper);
		MenuIs(PEValuesMapping.SCENENAME_DEMETER);
		Pad(InputControlType.RightBumper);
		MenuIs(PEValuesMapping.SCENENAME_HADES);
		Pad(InputControlType.RightBumper);
		MenuIs(PEValuesMapping.SCENENAME_DEMETER);
		Pad(InputControlType.LeftBumper);
		MenuIs(PEValuesMapping.SCENENAME_START);
		Pad(InputControlType.RightBumper);
		MenuIs(PEValuesMapping.SCENENAME_HADES);
		Pad(InputControlType.LeftBumper);
		MenuIs(PEValuesMapping.SCENENAME_START);
	}

	/// <summary>
	/// Reads the four move indicators in the order north, est, sud, west. Full alpha gives the
	/// letter, zero alpha a dash, and an alpha still fading a question mark, so "N---" means only
	/// the north arrow is fully shown.
	/// </summary>
	static string Arrows(PEMouseIndicatorManager m)
	{
		return (m.north.color.a >= 1 ? "N" : m.north.color.a <= 0 ? "-" : "?") + (m.est.color.a >= 1 ? "E" : m.est.color.a <= 0 ? "-" : "?")
			+ (m.sud.color.a >= 1 ? "S" : m.sud.color.a <= 0 ? "-" : "?") + (m.west.color.a >= 1 ? "W" : m.west.color.a <= 0 ? "-" : "?");
	}

	[Fact]
	public void TheMouseShowsThePossibleMoveUnderThePointerAndAClickMovesThere()
	{
		// The character starts at (0,1), with a wall east at (0,0), the void west and a free tile
		// north at (1,1).
		PELevelController lc = TestGame.EnterChapter(Ch1, 0, 0, Learn, "E.\n..\nS#\n");
		PEMouseIndicatorManager m = lc.GetCharacter().GetComponent<PEMainCharacter>().mouseIndicator;
		// Screen point of the character's centre at the start. The pointer offsets below are taken
		// from it, and it is not updated after the character moves.
		Vector3 o = lc.GetCamera().WorldToScreenPoint(m.centerReference.transform.position);
		Assert.Equal("----", Arrows(m));
		Game.Mouse(o.x + 50, o.y - 30, false); // down-right: Est, a wall
		Game.Run(0.5f);
		Assert.Equal("----", Arrows(m));
		Game.Mouse(o.x + 50, o.y + 30, false); // up-right: Nord
		Game.Run(0.5f);
		Assert.Equal("N---", Arrows(m));
		// Leaving out the last argument clicks as well as moves the pointer.
		Game.Mouse(o.x - 50, o.y + 30); // up-left: West, the void, clicked
		Game.Run(1f);
		Assert.Contains(At(0, 1), Game.Show()); // the first step towards a void only wobbles
		Assert.Equal("---W", Arrows(m));
		Game.Mouse(o.x + 50, o.y + 30);
		Game.Run(1f);
		Assert.Contains(At(1, 1), Game.Show());
		Assert.Equal("--S-", Arrows(m)); // the pointer is now below the character
		// over a GUI button the arrows hide and a click does not move
		Game.Event("guiIngame", "CursorOnButton");
		Game.Run(0.5f);
		Assert.Equal("----", Arrows(m));
		Game.Mouse(o.x - 50, o.y - 30);
		Game.Run(1f);
		Assert.Contains(At(1, 1), Game.Show());
		Game.Event("guiIngame", "CursorOffButton");
		Game.Run(0.5f);
		Assert.Equal("--S-", Arrows(m));
		Assert.True(Cursor.visible);
		// Two seconds without pointer movement hide both the arrows and the cursor.
		Game.Run(2f); // idle
		Assert.Equal("----", Arrows(m));
		Assert.False(Cursor.visible);
	}

	/// <summary>
	/// True while an object of that name is found. GameObject.Find skips inactive objects, so this
	/// also tells whether the object is shown.
	/// </summary>
	static bool Active(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void ASwipeMovesTheCharacterShowsItsArrowAndEndsTheSwipeHint()
	{
		TestGame.EnterChapter(Ch1, 0, 0, Learn, Cross);
		// The swipe hint is up on entering and the quad hint is not.
		Assert.True(Active("SwipeGesture"));
		Assert.False(Active("QuadGesture"));
		Game.Swipe(0, 0); // a tap is no swipe
		Game.Run(0.8f);
		Assert.Contains(At(1, 1), Game.Show());
		// The offset is in screen units, and up-right maps to north as it does for the mouse. The
		// ArrowNord indicator shows and the swipe hint goes at once, while the step itself needs
		// the 0.8 seconds that follow.
		Game.Swipe(80, 50); // up-right: Nord
		Assert.True(Active("ArrowNord"));
		Assert.False(Active("SwipeGesture"));
		Game.Run(0.8f);
		Assert.False(Active("ArrowNord"));
		Assert.Contains(At(2, 1), Game.Show());
	}
}
