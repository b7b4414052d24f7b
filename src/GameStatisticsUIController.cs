/*
 * Debug controls for fog, time of day, shader LOD, frame rate, flying and immortality. Each
 * handler takes the calling toggle or slider and writes its value directly to the engine or a game
 * singleton.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class GameStatisticsUIController : UIController
{
    public void SetFog(Toggle toggle)
    {
        RenderSettings.fog = toggle.isOn;
    }

    /// <summary>
    /// Each slider handler resets the slider's range before reading it, and setting the range
    /// clamps the value, so the value read is always in range.
    /// </summary>
    public void SetGameTime(UnityEngine.UI.Slider slider)
    {
        slider.wholeNumbers = false;
        slider.minValue = 0;
        slider.maxValue = 1;
        // This only warns when DayCycleManager is absent; execution still continues to the
        // Instance access.
        if (!SingletonMonoBehaviour<DayCycleManager>.HasInstance) Debug.LogWarning("[DayCycleManager] No Instance! ");
        SingletonMonoBehaviour<DayCycleManager>.Instance.DayCycle.Percents = slider.value;
    }

    public void SetShaderLod(UnityEngine.UI.Slider slider)
    {
        slider.minValue = 0;
        slider.maxValue = 300;
        Shader.globalMaximumLOD = (int)slider.value;
    }


    /// <summary>
    /// The value is truncated to an int, e.g. 59.9 becomes a target of 59.
    /// </summary>
    public void SetTargetFrameRate(UnityEngine.UI.Slider slider)
    {
        slider.minValue = 5;
        slider.maxValue = 60;
        Application.targetFrameRate = (int)slider.value;
    }

    public void SetFly(UnityEngine.UI.Toggle toggle)
    {
        SingletonMonoBehaviour<PersonInput>.Instance._controller.flying.Enabled = toggle.isOn;
    }

    public void SetImmortal(UnityEngine.UI.Toggle toggle)
    {
        GameOverManager.DisableGameOver = toggle.isOn;
    }
}
