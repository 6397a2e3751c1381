/// <summary>
/// One state of a StateMachine: Enter on switching in, Execute every update, Exit on switching out.
/// </summary>
public interface IState
{
    void Enter();
    void Execute();
    void Exit();
}
