using UnityEngine;

namespace GALMEZA.Game.Cutscenes
{
    /// <summary>
    /// The cutscene of a new game's start; the tutorial looks for it.
    /// </summary>
    public class NewGameCutscene : MonoBehaviour
    {
    }
}
