using UnityEngine;

/// <summary>
/// Plays, by name, the sounds of an element's part (impact, move, close) at the saved SFX level.
/// </summary>
public class PEElementAudioProxy : MonoBehaviour
{
	public AudioClip[] clips;
	public AudioSource audioSource;

	public void PlayClip(string clipName)
	{
		AudioClip clip = PESupervisorAudio.GetClip(clips, clipName);
		if (clip == null)
		{
			return;
		}
		if (audioSource == null)
		{
			audioSource = GetComponent<AudioSource>();
		}
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		audioSource.Stop();
		audioSource.clip = clip;
		audioSource.volume = PESupervisorAudio.GetSFXVolume();
		audioSource.Play();
	}
}
