// Stand-in for UnityEngine.Events (engine stand-in): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	// Listeners added from code (runtime listeners). They are not serialized, so a copy made by
	// Instantiate starts without them, as in Unity. Invoke calls a snapshot of the list, so listeners
	// added or removed while it runs take effect from the next Invoke.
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

		protected void RemoveCall(Delegate call)
		{
			Calls.RemoveAll(c => c.Equals(call));
		}

		protected Delegate[] PrepareInvoke()
		{
			return Calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }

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
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in PrepareInvoke())
				((UnityAction<T0>)call)(arg0);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate call in PrepareInvoke())
				((UnityAction<T0, T1>)call)(arg0, arg1);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }

		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			foreach (Delegate call in PrepareInvoke())
				((UnityAction<T0, T1, T2>)call)(arg0, arg1, arg2);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { RemoveCall(call); }

		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
		{
			foreach (Delegate call in PrepareInvoke())
				((UnityAction<T0, T1, T2, T3>)call)(arg0, arg1, arg2, arg3);
		}
	}
}
