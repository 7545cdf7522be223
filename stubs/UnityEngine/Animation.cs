// Stand-in for the Unity engine: Animator (keeps its parameters, plays nothing), controller, clips and their events
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public Animator() { }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;

		public void SetTrigger(string name)
		{
			parameters[name] = true;
			Engine.RaiseTriggered(this, name);
		}
		public void ResetTrigger(string name) { parameters[name] = false; }
		public bool IsTriggerSet(string name) { return GetBool(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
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
		public float frameRate { get; set; } = 60f;
		public bool isLooping { get; set; }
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
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public float time { get; set; }
	}
}
