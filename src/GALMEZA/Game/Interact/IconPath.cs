namespace GALMEZA.Game.Interact
{
    /// <summary>
    /// The icon shown over an interactable, by the action it offers.
    /// </summary>
    public enum IconPath
    {
        TakeIcon,
        MenuIcon,
        FeedIcon,
        XMass,
        Plant,
        SleepIcon,
        WorkbenchIcon
    }
}
