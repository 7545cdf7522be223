/*
 * Keeps one persistent instance, destroying later copies in Awake, that plays the wall-opening
 * clip through PESupervisorAudio and keeps the source that call returns for the next play.
 */
using UnityEngine;

/// <summary>
/// Persistent player of the cinematics' sound effects.
/// </summary>
public class PEAudioManager : MonoBehaviour
{
	public AudioClip cinematicWallOpen;
	public AudioSource audioSource;

	private static PEAudioManager singleton;
	public static PEAudioManager GetInstance()
	{
		return singleton;
	}

	private void Awake()
	{
		if (singleton == null)
		{
			DontDestroyOnLoad(gameObject);
			singleton = this;
		}
		else if (singleton != this)
		{
			Destroy(gameObject);
		}
	}

	public void PlayACinematicWallOpen()
	{
		audioSource = PESupervisorAudio.Play(gameObject, audioSource, cinematicWallOpen);
	}
}
