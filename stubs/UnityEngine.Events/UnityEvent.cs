// Stand-in for UnityEngine.Events (engine stand-in): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// Listeners added from code (runtime listeners). They are not serialized, so a copy made by
	// Instantiate starts without them, as in Unity. Invoke calls a snapshot of the list, so listeners
	// added while it runs take effect from the next Invoke.
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		private List<Delegate> m_Calls;

		private List<Delegate> Calls
		{
			get
			{
				if (m_Calls == null)
					m_Calls = new List<Delegate>();
				return m_Calls;
			}
		}

		protected void AddCall(Delegate call)
		{
			if (call == null)
				throw new ArgumentNullException("call");
			Calls.Add(call);
		}

		protected Delegate[] PrepareInvoke()
		{
			return Calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }

		public void Invoke()
		{
			foreach (Delegate call in PrepareInvoke())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in PrepareInvoke())
				((UnityAction<T0>)call)(arg0);
		}
	}
}
