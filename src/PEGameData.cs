/// <summary>
/// Static list of nine chapter identifiers, chapter_1 through chapter_9, in order.
/// </summary>
public static class PEGameData
{
	public static string[] chapterList = new string[]{"chapter_1","chapter_2","chapter_3","chapter_4","chapter_5","chapter_6","chapter_7","chapter_8","chapter_9"};
}
