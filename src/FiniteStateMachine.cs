using System.Collections.Generic;

/// <summary>
/// Holds an owner's states in the order they were registered and the one it is in.
/// </summary>
public class FiniteStateMachine<TEntity, TStateId>
{
    private readonly TEntity _owner;

    public FiniteStateMachine(TEntity owner)
    {
        _owner = owner;
    }

    public List<FSMState<TEntity, TStateId>> StatesList { get; } = new List<FSMState<TEntity, TStateId>>();

    public FSMState<TEntity, TStateId> CurrentState { get; private set; }

    public void RegisterState(FSMState<TEntity, TStateId> state)
    {
        StatesList.Add(state);
    }

    public void ChangeState(TStateId id)
    {
        ChangeState(StatesList.Find(x => EqualityComparer<TStateId>.Default.Equals(x.StateID, id)));
    }

    /// <summary>
    /// Enters the state; null leaves the machine in no state.
    /// </summary>
    public void ChangeState(FSMState<TEntity, TStateId> state)
    {
        CurrentState = state;
        if (state != null)
        {
            state.Enter();
        }
    }
}
