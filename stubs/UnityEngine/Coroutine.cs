// A plain stand-in for the Unity engine: coroutines and what they may yield.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// A running routine. It waits for what it yielded: seconds, another coroutine, or else (null, a WWW, ...) the next frame.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal bool m_Done;
		IEnumerator m_Routine;
		object m_Waiting;
		float m_WakeTime;
		Coroutine m_Caller;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}

		internal void Stop()
		{
			m_Done = true;
			Player.s_Coroutines.Remove(this);
		}

		// Called by the player loop each frame.
		internal void Resume()
		{
			if (m_Done)
				return;
			if (m_Waiting is Coroutine && !((Coroutine)m_Waiting).m_Done)
				return;
			if (m_Waiting is WaitForSeconds && Time.time < m_WakeTime)
				return;
			Step();
		}

		internal void Step()
		{
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Player.Report(e);
				more = false;
			}
			if (!more)
			{
				Stop();
				// The coroutine that waited for this one goes on at once.
				if (m_Caller != null && !m_Caller.m_Done)
					m_Caller.Step();
				return;
			}
			m_Waiting = m_Routine.Current;
			if (m_Waiting is WaitForSeconds)
				m_WakeTime = Time.time + ((WaitForSeconds)m_Waiting).m_Seconds;
			if (m_Waiting is Coroutine)
				((Coroutine)m_Waiting).m_Caller = this;
		}
	}
}
