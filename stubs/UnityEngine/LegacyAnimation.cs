// Stand-in for the Unity engine (UnityEngine.Animation, the legacy animation component): the game
// only enables and disables it; nothing is played.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }
}
