namespace GALMEZA.Game.Events
{
    /// <summary>
    /// The names of the game's events.
    /// </summary>
    public enum GameEvents
    {
        None,
        GlobalMap
    }
}
