using UnityEngine;

namespace Start
{
    /// <summary>
    /// Shows the engine's render and frame settings that the admin panels set, which the game
    /// itself never shows.
    /// </summary>
    public class Render : MonoBehaviour
    {
        public void Show()
        {
            Debug.Log($"[Render] -> fog {RenderSettings.fog}, shader LOD {Shader.globalMaximumLOD}, frame rate {Application.targetFrameRate}");
        }
    }
}
