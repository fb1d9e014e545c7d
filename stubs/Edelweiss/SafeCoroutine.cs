// Stand-in for Edelweiss Interactive's "Safe Coroutine" (namespace Edelweiss.Coroutine): MonoBehaviour.StartSafeCoroutine
// starts a coroutine on the engine stand-in's coroutines and hands back a SafeCoroutine that can be stopped, paused and
// resumed and whose state can be read. An exception inside it is logged and ends only that coroutine.
// The library's other namespace `SafeCoroutine` is not declared: a namespace of that name would hide the type
// SafeCoroutine that the battle code names (CS0118), and no game file uses anything from it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Edelweiss.Coroutine
{
	public enum SafeCoroutineState { Running, Paused, Stopped, Finished }

	public class SafeCoroutine
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		UnityEngine.Coroutine coroutine;
		SafeCoroutineState state = SafeCoroutineState.Running;

		internal SafeCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Start()
		{
			coroutine = owner.StartCoroutine(Run());
			if (coroutine == null && state != SafeCoroutineState.Finished) state = SafeCoroutineState.Stopped;
		}

		// Running or paused, as long as the engine still runs it (deactivating or destroying the owner stops it).
		public SafeCoroutineState State
		{
			get
			{
				if ((state == SafeCoroutineState.Running || state == SafeCoroutineState.Paused) && coroutine != null && coroutine.done)
					state = SafeCoroutineState.Stopped;
				return state;
			}
		}
		public bool IsRunning { get { return State == SafeCoroutineState.Running; } }
		public bool IsPaused { get { return State == SafeCoroutineState.Paused; } }

		public void Pause() { if (IsRunning) state = SafeCoroutineState.Paused; }
		public void Resume() { if (IsPaused) state = SafeCoroutineState.Running; }
		public void Stop()
		{
			if (state == SafeCoroutineState.Finished) return;
			state = SafeCoroutineState.Stopped;
			stack.Clear();
			if (coroutine != null && owner != null) owner.StopCoroutine(coroutine);
		}

		// Steps the routine itself (nested IEnumerators too), so that a pause holds wherever it is; what else it yields
		// (WaitForSeconds, WWW, a Coroutine, ...) the engine waits for.
		IEnumerator Run()
		{
			while (stack.Count > 0)
			{
				while (state == SafeCoroutineState.Paused) yield return null;
				if (state != SafeCoroutineState.Running) yield break;
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					state = SafeCoroutineState.Finished;
					yield break;
				}
				if (state == SafeCoroutineState.Stopped) yield break;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { stack.Push((IEnumerator)y); continue; }
				yield return y;
			}
			if (state == SafeCoroutineState.Running || state == SafeCoroutineState.Paused) state = SafeCoroutineState.Finished;
		}
	}

	public static class SafeCoroutineExtension
	{
		public static SafeCoroutine StartSafeCoroutine(this MonoBehaviour behaviour, IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			SafeCoroutine c = new SafeCoroutine(behaviour, routine);
			c.Start();
			return c;
		}
	}
}
