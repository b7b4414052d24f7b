/*
 * Debug controls for fog, time of day, shader LOD, target frame rate, flying and immortality. Each
 * is wired to a UI toggle or slider and applies its value straight to the engine or to a game
 * singleton.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class GameAdminUIController : UIController
{
    public void SetFog(Toggle toggle)
    {
        RenderSettings.fog = toggle.isOn;
    }

    /// <summary>
    /// Every slider handler sets the slider's range on each call before reading its value, and
    /// assigning the range clamps the current value into it.
    /// </summary>
    public void SetGameTime(UnityEngine.UI.Slider slider)
    {
        slider.wholeNumbers = false;
        slider.minValue = 0;
        slider.maxValue = 1;
        // A missing DayCycleManager is only logged; the next line still goes through Instance.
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
    /// The int cast truncates, so a slider value of 29.7 sets a target of 29 frames per second.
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
