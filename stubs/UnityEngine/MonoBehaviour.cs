// Stand-in for the Unity engine (UnityEngine.MonoBehaviour, Coroutine and the yield instructions):
// the script base class. Its magic methods (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy) and its coroutines and timed invokes are run by the frames in EngineLoop.cs.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by EngineLoop.
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = EngineLoop.CallByName(this, methodName) as IEnumerator;
			return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(c => c.m_owner == this && c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(c => c == routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(c => c.m_owner == this && c.m_methodName == methodName); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(c => c.m_owner == this); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
	}

	public class YieldInstruction
	{
	}

	// A running coroutine. EngineLoop keeps what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal Coroutine m_parent;       // set when started by yielding a bare IEnumerator
		internal EngineLoop.Wait m_wait;
		internal int m_waitFrame;
		internal float m_waitUntil;
		internal Coroutine m_waitingOn;
		internal bool m_done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
