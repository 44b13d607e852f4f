/*
 * Wraps a multicast Action: Add and Remove combine or strip handlers, and Run calls them; the
 * empty starter delegate lets Run work without any handlers.
 */
using System;

public class SimpleEvent
{
	private static Action s_Delegate;

	private Action m_Delegate = delegate
	{
	};

	public void Add(Action aDelegate)
	{
		m_Delegate = (Action)Delegate.Combine(m_Delegate, aDelegate);
	}

	public void Remove(Action aDelegate)
	{
		m_Delegate = (Action)Delegate.Remove(m_Delegate, aDelegate);
	}

	public void Run()
	{
		m_Delegate();
	}
}
