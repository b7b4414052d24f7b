// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect): a scroll view that the game only
// enables and disables; nothing scrolls.
namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
    }
}
