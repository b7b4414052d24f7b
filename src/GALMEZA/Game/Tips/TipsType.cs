namespace GALMEZA.Game.Tips
{
    /// <summary>
    /// The kind of a tip, which is its priority: a failure the player must see outranks a hint.
    /// </summary>
    public enum TipsType
    {
        Spare = 0,
        Negative = 1
    }
}
