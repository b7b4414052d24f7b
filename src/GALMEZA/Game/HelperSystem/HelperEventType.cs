namespace GALMEZA.Game.HelperSystem
{
    /// <summary>
    /// What the player does that the helper (the tutorial) listens for.
    /// </summary>
    public enum HelperEventType
    {
        OpenGameMenu
    }
}
