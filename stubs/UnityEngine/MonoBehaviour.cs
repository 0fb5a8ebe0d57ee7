// Stand-in for the Unity engine's MonoBehaviour, Coroutine and WaitForSeconds. Awake/Start/Update/OnDestroy and
// invoked methods are found by name (EngineHost), private ones included.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		/// <summary>Runs the routine up to its first yield now, then once per frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			Coroutine c = new Coroutine { owner = this };
			c.stack.Push(routine);
			EngineHost.routines.Add(c);
			EngineHost.Step(c);
			return c;
		}

		/// <summary>Calls the named parameterless method after time seconds.</summary>
		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time, -1);
		}

		/// <summary>Calls the named method after time seconds, then every repeatRate seconds.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		}
	}

	/// <summary>A running routine; yielding it waits until it ends.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double resumeAt;
		internal int frame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
