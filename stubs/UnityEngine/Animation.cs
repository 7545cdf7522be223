// Stand-in for the Unity engine: Animator (keeps its parameters, plays nothing), controller, clips and their events
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public Animator() { }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>
		/// The trigger stays set here, since nothing consumes it; Unity clears a trigger once a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name)
		{
			parameters[name] = true;
			Engine.RaiseTriggered(this, name);
		}
		public void SetBool(string name, bool value) { parameters[name] = value; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		public AnimationClip() { }
		public float length { get; set; }
		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set { eventList.Clear(); if (value != null) eventList.AddRange(value); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
			eventList.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	public sealed class AnimationEvent
	{
		public AnimationEvent() { }
		public string functionName { get; set; } = "";
		public string stringParameter { get; set; } = "";
		public float time { get; set; }
	}
}
