using UnityEngine;
using Example;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void EnteringAChapterPutsTheCharacterOnTheStartTile()
	{
		PELevelController lc = TestGame.EnterChapter(PEValuesMapping.SCENENAME_CHAPTER_1, 0, 0, "ch1_platform_learnMove", "E\n.\nS\n");
		Assert.Contains("character: x=0 z=0 floor=1", Game.Show());
		Game.Press(KeyCode.UpArrow);
		Game.Run(1f);
		Assert.Contains("character: x=1 z=0 floor=1", Game.Show());
	}
}
