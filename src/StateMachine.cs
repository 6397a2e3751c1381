/// <summary>
/// Holds the current state. ChangeState exits the current state before entering the next one, and
/// Update executes the current state, if any.
/// </summary>
public class StateMachine
{
    public IState Current { get; private set; }

    public void ChangeState(IState newState)
    {
        Current?.Exit();
        Current = newState;
        Current?.Enter();
    }

    public void Update()
    {
        Current?.Execute();
    }
}
