namespace PG.Constants
{
    /// <summary>
    /// The engine's layers that the game's physics queries select.
    /// </summary>
    public static class Layers
    {
        public enum PhysicLayers
        {
            Ground = 31
        }
    }
}
