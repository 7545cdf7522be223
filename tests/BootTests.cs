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
}
