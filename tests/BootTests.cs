/*
 * Boot checks run through TestGame: a plain boot reaches the choice scene in start-choice mode,
 * and the start-menu path leaves that scene unloaded. Five seconds of play before "quit" give at
 * least five seconds of played time.
 */
using Xunit;

public class BootTests
{
	[Fact]
	public void FreshSaveBootsIntoTheFirstLaunchIntro()
	{
		TestGame.Boot();
		TestGame.RunUntil(() => TestGame.Loaded(PEValuesMapping.SCENENAME_CHOICE), 20);
		Assert.True(PEGameController.GetInstance().IsStartChoiceModeOn());
	}

	[Fact]
	public void SaveWithMainMenuSeenBootsIntoTheStartMenu()
	{
		TestGame.ToStartMenu();
		Assert.False(TestGame.Loaded(PEValuesMapping.SCENENAME_CHOICE));
	}

	[Fact]
	public void QuittingSavesThePlayedTime()
	{
		TestGame.Boot();
		Example.Game.Run(5f);
		Assert.False(Example.Game.Execute("quit"));
		Assert.True(PEGameController.GetInstance().GetPlayedTime() >= 5f);
	}
}
