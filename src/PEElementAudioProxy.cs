using UnityEngine;

/// <summary>
/// Plays, by name, the sounds of an element's part (impact, move, close).
/// </summary>
public class PEElementAudioProxy : MonoBehaviour
{
	public AudioClip[] clips;
	public AudioSource audioSource;

	public void PlayClip(string clipName)
	{
		audioSource = PESupervisorAudio.Play(gameObject, audioSource, PESupervisorAudio.GetClip(clips, clipName));
	}
}
