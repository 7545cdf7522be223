// Stand-in for the Unity engine: MonoBehaviour, coroutines and yield instructions
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		public MonoBehaviour() { }
		internal override void OnEnabledChanged() { Engine.Refresh(this); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (go == null || !go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
			return Engine.StartRoutine(this, routine);
		}
		/// <summary>
		/// Only the IEnumerator form exists here; Unity can also stop a coroutine by its Coroutine
		/// or by method name.
		/// </summary>
		public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, routine, null); }
		public void StopAllCoroutines() { Engine.StopRoutines(this, null, null); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitUntil : YieldInstruction
	{
		internal Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	/// <summary>
	/// Only isDone and completed exist here; Unity's AsyncOperation also has progress, priority and
	/// allowSceneActivation.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		Action<AsyncOperation> handlers;
		public bool isDone { get; internal set; }
		public event Action<AsyncOperation> completed
		{
			add { if (isDone) Engine.Safe(() => value(this)); else handlers += value; }
			remove { handlers -= value; }
		}
		internal void Finish()
		{
			isDone = true;
			Action<AsyncOperation> h = handlers;
			handlers = null;
			if (h != null) foreach (Action<AsyncOperation> a in h.GetInvocationList()) Engine.Safe(() => a(this));
		}
	}
}
