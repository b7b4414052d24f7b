/// <summary>
/// A state of a finite state machine, known in it by its id.
/// </summary>
public abstract class FSMState<TEntity, TStateId>
{
    public abstract TStateId StateID { get; }

    /// <summary>The machine's owner, set when the state is registered.</summary>
    public TEntity Entity { get; set; }

    public virtual bool IsActive()
    {
        return true;
    }

    public virtual bool IsEnded()
    {
        return true;
    }

    public virtual void Enter()
    {
    }

    public virtual void Exit()
    {
    }
}
