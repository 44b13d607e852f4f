// Stand-in for UnityEngine.Events (engine stand-in): UnityAction delegates and UnityEvent with the calls set up
// in a scene or prefab (persistent calls) and runtime listeners.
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
	// Persistent calls come first: a method by name on the target object, as SendMessage finds it, with the
	// int argument the call sets (m_Mode=Int m_Arguments={m_IntArgument=n}) or none.
	public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		private class PersistentCall
		{
			[SerializeField] public GameObject m_Target;
			[SerializeField] public string m_MethodName;
			[SerializeField] public PersistentListenerMode m_Mode;
			[SerializeField] public ArgumentCache m_Arguments;
		}

		[Serializable]
		private class ArgumentCache
		{
			[SerializeField] public int m_IntArgument;
		}

		[SerializeField]
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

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
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
				if (call.m_Target != null)
					call.m_Target.SendMessage(call.m_MethodName, call.m_Mode == PersistentListenerMode.Int ? call.m_Arguments.m_IntArgument : null, SendMessageOptions.RequireReceiver);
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
