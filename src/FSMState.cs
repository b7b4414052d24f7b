/// <summary>
/// A state of a finite state machine, known in it by its id.
/// </summary>
public abstract class FSMState<TEntity, TStateId>
{
    public abstract TStateId StateID { get; }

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
}
