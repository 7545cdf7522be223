// Stand-in for the Unity engine: AudioClip, AudioSource and UnityEngine.Audio.AudioMixer (values only, no sound)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] data = new float[0];
		public float length { get; set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		/// <summary>
		/// The stream flag is ignored, so samples are always held in memory.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			c.data = new float[lengthSamples * channels];
			return c;
		}

		public bool GetData(float[] target, int offsetSamples)
		{
			int start = offsetSamples * channels;
			Array.Copy(data, start, target, 0, Math.Max(0, Math.Min(target.Length, data.Length - start)));
			return true;
		}

		public bool SetData(float[] source, int offsetSamples)
		{
			int start = offsetSamples * channels;
			Array.Copy(source, 0, data, start, Math.Max(0, Math.Min(source.Length, data.Length - start)));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip current;
		bool playing;
		float startTime;

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public AudioClip lastOneShot { get; private set; }
		public AudioClip clip
		{
			get { return current; }
			set { if (!ReferenceEquals(current, value)) playing = false; current = value; }
		}
		public bool isPlaying
		{
			get { return playing && current != null && (loop || Time.unscaledTime - startTime < current.length); }
		}

		public void Play() { playing = current != null; startTime = Time.unscaledTime; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		/// <summary>
		/// Any name is accepted and the call always returns true; Unity returns false for a
		/// parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
