namespace GALMEZA.Game.Player
{
    /// <summary>
    /// The states of an animal's behaviour. Stay is entered only on order.
    /// </summary>
    public enum States
    {
        Idle,
        Patrol,
        Follow,
        Chase,
        Attack,
        Flee,
        Stay
    }
}
