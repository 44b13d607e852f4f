using System;
using System.Collections.Generic;

/// <summary>
/// Runs one state of its owner at a time. Each state type is made once and kept, so asking for a
/// state again gives the same object back, and ChangeState returns it so the caller can tell it
/// what to do (e.g. ChangeState&lt;MeowGiveGiftState&gt;().GiveGift(reward)).
/// </summary>
public class StateMachine<T>
{
	private readonly T owner;
	private readonly Dictionary<Type, State<T>> states = new Dictionary<Type, State<T>>();
	private State<T> currentState;

	public StateMachine(T owner)
	{
		this.owner = owner;
	}

	public State<T> CurrentState
	{
		get { return currentState; }
	}

	public R ChangeState<R>() where R : State<T>, new()
	{
		State<T> state;
		if (!states.TryGetValue(typeof(R), out state))
		{
			state = new R();
			state.Setup(this, owner);
			states.Add(typeof(R), state);
		}
		currentState = state;
		state.Begin();
		return (R)state;
	}

	public void Update(float deltaTime)
	{
		if (currentState != null)
		{
			currentState.Update(deltaTime);
		}
	}
}
