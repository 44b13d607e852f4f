/// <summary>
/// One state of a StateMachine: Begin runs each time the machine enters it, Update every frame
/// while it is the current one.
/// </summary>
public abstract class State<T>
{
	protected StateMachine<T> machine;
	protected T owner;

	internal void Setup(StateMachine<T> machine, T owner)
	{
		this.machine = machine;
		this.owner = owner;
	}

	public abstract void Begin();

	public abstract void Update(float deltaTime);
}
