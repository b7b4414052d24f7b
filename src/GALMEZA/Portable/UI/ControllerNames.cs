namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// The names under which a parent switches its UI controllers.
    /// </summary>
    public enum ControllerNames
    {
        None = 0,
        GameCanvasUIController,
        PlayerMenu,
        Pause,
        GlobalMapUIController,
        Map = GlobalMapUIController,
        GameInventory,
        InventoryUIController,
        GameCraft,
        BuildController,
        Fishing,
        GameOverUIController
    }
}
