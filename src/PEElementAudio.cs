using UnityEngine;

/// <summary>
/// Plays the one sound of an element (fire, boulder, sample of the settings) at the saved SFX level.
/// </summary>
public class PEElementAudio : MonoBehaviour
{
	public AudioClip clip;
	public AudioSource audioSource;

	public void PlayClip()
	{
		AudioSource source = GetSource();
		if (clip != null)
		{
			source.clip = clip;
		}
		source.volume = PESupervisorAudio.GetSFXVolume();
		source.Play();
	}

	// the SFX level applies to a playing sound too, as the mixer's does
	void Update()
	{
		if (audioSource != null && audioSource.isPlaying)
		{
			audioSource.volume = PESupervisorAudio.GetSFXVolume();
		}
	}

	public void StopAudio()
	{
		GetSource().Stop();
	}

	private AudioSource GetSource()
	{
		if (audioSource == null)
		{
			audioSource = GetComponent<AudioSource>();
		}
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		return audioSource;
	}
}
