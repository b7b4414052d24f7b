namespace GALMEZA.Game.Build
{
    /// <summary>
    /// The kind of a construction part, which decides what holds it up in the grid.
    /// </summary>
    public enum BuildType
    {
        Null,
        Foundation,
        Floor,
        Wall,
        Stairs,
        Pole,
        Roof,
        FarmFence
    }
}
