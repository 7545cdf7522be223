// Stand-in for the Unity engine: ParticleSystem (play state and start colour, nothing simulated)
namespace UnityEngine
{
	/// <summary>
	/// Clear has an empty body and Stop ignores stopBehavior, so nothing is ever cleared, unlike
	/// Unity, where Clear removes live particles.
	/// </summary>
	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

	public struct MinMaxGradient
	{
		public Color color;
		public MinMaxGradient(Color color) { this.color = color; }
		public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
	}

	public class ParticleSystem : Component
	{
		bool playing, emitting;
		MinMaxGradient startColor = new MinMaxGradient(Color.white);

		public bool isPlaying { get { return playing; } }
		public bool isEmitting { get { return emitting; } }
		public MainModule main { get { return new MainModule(this); } }

		public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) { p.playing = true; p.emitting = true; } }
		public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this }) { p.playing = false; p.emitting = false; }
		}
		public void Clear() { }

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
		}
	}
}
