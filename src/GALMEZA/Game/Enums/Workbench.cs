namespace GALMEZA.Game.Enums
{
    /// <summary>
    /// The crafting station a recipe needs, as the balance data numbers it (CraftPivot.WorkbenchType).
    /// </summary>
    public enum Workbench
    {
        Null = 0,
        Campfire = 1,
        Workbench = 2
    }
}
