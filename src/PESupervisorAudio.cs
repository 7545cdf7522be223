using UnityEngine;

/// <summary>
/// Plays the sound effects of a menu or an element by clip name, at the saved SFX level.
/// </summary>
public class PESupervisorAudio : MonoBehaviour
{
	public AudioClip[] clips;
	public AudioSource audioSource;

	public void PlayClip(string clipName)
	{
		AudioClip clip = GetClip(clips, clipName);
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
		audioSource.volume = GetSFXVolume();
		audioSource.Play();
	}

	// the SFX level applies to a playing sound too, as the mixer's does
	void Update()
	{
		if (audioSource != null && audioSource.isPlaying)
		{
			audioSource.volume = GetSFXVolume();
		}
	}

	/// <summary>
	/// The volume of the SFX level saved by the menus' settings (mixer decibels, -80 = mute).
	/// </summary>
	public static float GetSFXVolume()
	{
		PEGameController gameController = PEGameController.GetInstance();
		float level = gameController != null ? gameController.GetCurrentSFXLvl() : 0f;
		if (level <= -80f)
		{
			return 0f;
		}
		return Mathf.Clamp01(Mathf.Pow(10f, level / 20f));
	}

	public static AudioClip GetClip(AudioClip[] clips, string clipName)
	{
		if (clips != null)
		{
			foreach (AudioClip clip in clips)
			{
				if (clip != null && clip.name == clipName)
				{
					return clip;
				}
			}
		}
		return null;
	}
}
