using UnityEngine;

/// <summary>
/// Plays the sound effects of a menu or an element by clip name (the mixer's SFX group sets their level).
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
	/// Plays the clip, if any, on the source (else the object's own, added if none); returns the source.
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
			source.Play();
		}
		return source;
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
