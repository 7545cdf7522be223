/*
 * Plays the optional music, then asynchronously loads the scene named for the current chapter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PEGUICinematicMenu : MonoBehaviour, IPEGUIMenuController
{
	public void LoadNextScene(string startMusic = null)
	{
		if (startMusic != null)
		{
			PEMusicManager.GetInstance().PlayMusicFor(startMusic);
		}
		SceneManager.LoadSceneAsync(PEGameController.GetInstance().GetCurrentChapterName());
	}
}
