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
        state.Entity = _owner;
        StatesList.Add(state);
    }

    /// <summary>The registered state of that id, or null.</summary>
    public FSMState<TEntity, TStateId> this[TStateId id] => StatesList.Find(x => EqualityComparer<TStateId>.Default.Equals(x.StateID, id));

    public TStateId GetCurrentState() => CurrentState.StateID;

    public void ChangeState(TStateId id)
    {
        ChangeState(this[id]);
    }

    /// <summary>
    /// Exits the current state, then enters the new one; null leaves the machine in no state.
    /// </summary>
    public void ChangeState(FSMState<TEntity, TStateId> state)
    {
        CurrentState?.Exit();
        CurrentState = state;
        if (state != null)
        {
            state.Enter();
        }
    }
}
