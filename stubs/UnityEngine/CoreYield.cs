// Stand-in for UnityEngine (engine stand-in): Coroutine and the yield instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_WaitFrame, m_EndFrame;
		internal double m_Until;
		internal bool m_Done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	/// <summary>
	/// Unlike Unity's AsyncOperation, this stub has no completed event or allowSceneActivation, and
	/// progress jumps from 0 to 1 only when Complete runs.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;
		float m_Progress;

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }

		internal void Complete()
		{
			m_Progress = 1f;
			m_Done = true;
		}
	}
}
