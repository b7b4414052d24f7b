using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.HelperSystem
{
    /// <summary>
    /// The helper that guides the player through the game; the game reports to it through
    /// EventListener.
    /// </summary>
    public class HelperController : AutoSingletonMonoBehaviour<HelperController>
    {
        public HelperEventListener EventListener { get; } = new HelperEventListener();
    }
}
