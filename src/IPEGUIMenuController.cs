// the controller of a scene, called back by PEFadingScreenGUI when a fade to black ends
public interface IPEGUIMenuController
{
	/// <summary>
	/// startMusic is passed on from PEFadingScreenGUI.FadeIn, and is null when no music was given.
	/// </summary>
	void LoadNextScene(string startMusic = null);
}
