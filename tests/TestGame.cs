using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: FailOnLoggedErrors]

// A test fails when a frame of its run threw (the stand-in catches and logs it) or logged an error; a test that expects
// one takes it off TestGame.Errors.
[AttributeUsage(AttributeTargets.Assembly)]
public class FailOnLoggedErrorsAttribute : BeforeAfterTestAttribute
{
	/// <summary>
	/// Starts negative, so that After sums to only the errors logged during this test.
	/// </summary>
	public override void Before(MethodInfo test) { TestGame.Errors = -Engine.LoggedErrors; }
	public override void After(MethodInfo test) { Assert.True(TestGame.Errors + Engine.LoggedErrors == 0, "the run threw or logged an error (see the output)"); }
}

// Runs the game the way example/ runs it: a fresh save folder, the test's own platform layouts.
static class TestGame
{
	// errors of the test's runs so far (a boot starts the stand-in's count again)
	public static int Errors;

	// Boots from the splash on a fresh save; layouts are pairs (platform scene name, layout text).
	public static void Boot(params string[] layouts)
	{
		BootAt(Scenes.Splash, layouts);
	}

	// Boots from the given first scene, as `--first` does.
	public static void BootAt(string firstScene, params string[] layouts)
	{
		// A new folder for every boot, so no save or layout carries over between runs.
		string root = Path.Combine(Path.GetTempPath(), "persephone-tests", Guid.NewGuid().ToString("N"));
		string dir = Path.Combine(root, "layouts");
		Directory.CreateDirectory(dir);
		// Layouts are name/text pairs. A trailing name without text is ignored.
		for (int i = 0; i + 1 < layouts.Length; i += 2) File.WriteAllText(Path.Combine(dir, layouts[i] + ".txt"), layouts[i + 1]);
		// Adds the count before the boot restarts it. For example, with -3 at Before and 5 at
		// boot, the total is 2, and 1 more after the boot gives 3.
		Errors += Engine.LoggedErrors;
		Game.Boot(Path.Combine(root, "data"), dir, firstScene);
		Game.Frame();
	}

	// Boots on a save whose main menu was seen and waits for the start menu.
	public static void ToStartMenu(params string[] layouts)
	{
		Boot(layouts);
		// Marked seen before waiting, so the boot leads to the start content instead of the main
		// menu.
		PEGameController.GetInstance().SetMainMenuSeen(true);
		RunUntil(() => Loaded(PEValuesMapping.SCENENAME_STARTCONTENT), 20);
		Game.Run(2f); // the menu fades in
	}

	// Enters a chapter on a platform as the menu's LoadLevel does (the save says so, then the menu loader fades to it).
	public static PELevelController EnterChapter(string chapterScene, int chapterNumber, int platform, params string[] layouts)
	{
		ToStartMenu(layouts);
		PEGameController gc = PEGameController.GetInstance();
		// The save state is set before the fade, the way the menu's LoadLevel sets it.
		gc.SetCurrentChapterNumber(chapterNumber);
		gc.SetCurrentChapterName(chapterScene);
		gc.SetCurrentPlatform(platform);
		UnityEngine.Object.FindObjectOfType<PEGUIMenuLoader>().CallFadeIn(chapterScene);
		RunUntil(() => gc.GetCurrentLevelController() != null && gc.GetCurrentLevelController().GetCharacter() != null
			&& !gc.GetCurrentLevelController().IsWaitingForRender(), 20);
		Game.Run(1f);
		return gc.GetCurrentLevelController();
	}

	public static bool Loaded(string scene)
	{
		return SceneManager.GetSceneByName(scene).isLoaded;
	}

	// Runs frames until the condition holds, failing after the given seconds of game time.
	public static void RunUntil(Func<bool> condition, float seconds)
	{
		// The condition is tested before each frame, so a condition that already holds runs no
		// frame. Time counts Game.FrameTime per frame.
		for (float t = 0; !condition(); t += Game.FrameTime)
		{
			Assert.True(t < seconds, "timed out");
			Game.Frame();
		}
	}

	// What the game prints to the console while the action runs.
	public static string Printed(Action act)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// Console.Out is restored even when the action throws.
		try { act(); } finally { Console.SetOut(old); }
		return w.ToString();
	}
}
