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
		audioSource = Play(gameObject, audioSource, GetClip(clips, clipName));
	}

	/// <summary>
	/// Plays the clip, if any, on the source (else the object's own, added if none) at the SFX level; returns the source.
	/// </summary>
	public static AudioSource Play(GameObject owner, AudioSource source, AudioClip clip)
	{
		if (source == null)
		{
			source = owner.GetComponent<AudioSource>();
		}
		if (source == null)
		{
			source = owner.AddComponent<AudioSource>();
		}
		if (clip != null)
		{
			source.Stop();
			source.clip = clip;
			source.volume = GetSFXVolume();
			source.Play();
		}
		return source;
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
