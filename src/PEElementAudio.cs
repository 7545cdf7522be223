using UnityEngine;

/// <summary>
/// Plays the one sound of an element (fire, boulder, sample of the settings).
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
		source.Play();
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
