/*
 * Holds the current settings in SettingsDefault and applies them to Unity's quality level, the
 * global shader LOD and the sky's cloud and mesh quality. On Start, for a new game or when loading
 * saved settings fails, it picks the low preset for listed device names and the default preset
 * otherwise. It then forces quality 0 and shader LOD 100 on devices with less than 905 MB of
 * memory and saves the result. Every setter writes into SettingsDefault, so Save stores whatever
 * was last applied.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using GALMEZA.Portable.Singletons;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.PostProcessing;

[Serializable]
[XmlRoot("Settings")]
public struct SettingsSerializable
{
    public int ShaderLod;
    public bool Sound; //Звук ON/OFF
    public int Sensitivity; //Чувствительность мыши от 1-10
    public int GraphicsQuality; //Графика качество
    public int AutosavePeriod; //Период автосохранения

    public SettingsSerializable(bool sound, int sensitivity, int graphicsQuality, int autosavePeriod, int shaderLod)
    {
        Sound = sound;
        Sensitivity = sensitivity;
        GraphicsQuality = graphicsQuality;
        AutosavePeriod = autosavePeriod;
        ShaderLod = shaderLod;
    }
}

public class SettingsController : AutoSingletonMonoBehaviour<SettingsController>
{
    public const int AUTOSAVE_DEFAULT_PERIOD = 60;
    /// <summary>
    /// Constructor order is sound, sensitivity, graphics quality, autosave period, shader LOD.
    /// </summary>
    public SettingsSerializable SettingsDefault = new SettingsSerializable(true, 7, 2, AUTOSAVE_DEFAULT_PERIOD, 200);
    public SettingsSerializable SettingsLow = new SettingsSerializable(true, 7, 0, 120, 100);

    /// <summary>
    /// Matched as substrings of SystemInfo.deviceName.
    /// </summary>
    public string[] lowDevicies = { "BLADE A310" };

    /// <summary>
    /// Unity calls this in the editor when inspector values change, so editing applies the current
    /// settings at once.
    /// </summary>
    void OnValidate()
    {
        SetupSettings(SettingsDefault);
    }

    void Start()
    {
        // The || short-circuits, so for a new game the saved settings are never loaded.
        var shouldLoad = GlobalGameManager.IsNewGame || SaveLoadSetting.Load() == false;
        if (shouldLoad)
        {
            if (lowDevicies.Any(x => SystemInfo.deviceName.Contains(x)))
            {
                SetupSettings(SettingsLow);
            }
            else
            {
                SetupSettings(SettingsDefault);
            }
            
            // systemMemorySize is reported in megabytes.
            if (SystemInfo.systemMemorySize < 905)
            {
                // SetOnlySettings changes only the quality level, leaving shader LOD and sky
                // untouched, so the LOD is set separately afterwards.
                SetOnlySettings(0);
                SetShaderLOD(100);
                Debug.Log($"[SettingsController] Device Name: {SystemInfo.deviceName}");
                Singleton<AndroidNotificationManager>.Instance.ShowToastNotification(
                    Localization.GetTip("Extra low settings."));
            }
            
            SaveLoadSetting.Save(SettingsDefault);
        }
    }

    public void SetDefaults()
    {
        SettingsDefault = new SettingsSerializable(true, 7, 2, AUTOSAVE_DEFAULT_PERIOD, 200);
        SetupSettings(SettingsDefault);
        SaveLoadSetting.Save(SettingsDefault);
    }

    public void Save()
    {
        SaveLoadSetting.Save(SettingsDefault);
    }

    public void SetupSettings(SettingsSerializable settings)
    {
        SetSound(settings.Sound);
        SetSensitivity(settings.Sensitivity);
        SetAutoSavePeriod(settings.AutosavePeriod);
        SetSettings(settings.GraphicsQuality);
        // Overrides the quality × 100 LOD that SetSettings just wrote. For example, the low
        // preset's quality 0 would give LOD 0, but this line makes it 100.
        Shader.globalMaximumLOD = settings.ShaderLod;
        SettingsDefault = settings;
    }

    public void SetShaderLOD(int shaderLod)
    {
        SettingsDefault.ShaderLod = shaderLod;
        Shader.globalMaximumLOD = SettingsDefault.ShaderLod;
    }

    public void SetSound(bool enable)
    {
        SettingsDefault.Sound = enable;
    }

    public static event Action<int> OnSensitivityChange;

    /// <summary>
    /// Listeners receive the new value right after it is stored.
    /// </summary>
    public void SetSensitivity(int value)
    {
        SettingsDefault.Sensitivity = value;
        if (OnSensitivityChange != null)
            OnSensitivityChange(value);
    }

    public void SetOnlySettings(int value)
    {
        SettingsDefault.GraphicsQuality = value;
        QualitySettings.SetQualityLevel(value);
    }

    public void SetSettings(int value)
    {
        SettingsDefault.GraphicsQuality = value;
        // Shader LOD follows quality × 100, e.g. quality 2 gives 200.
        SettingsDefault.ShaderLod = value * 100;
        if (TOD_Sky.Instance)
        {
            // value - 1 clamped to 0..2 picks the sky quality: quality 0 or 1 maps to 0, 2 to 1,
            // and 3 or more to 2.
            TOD_Sky.Instance.CloudQuality = (TOD_CloudQualityType)Mathf.Clamp(value - 1, 0, 2);
            TOD_Sky.Instance.MeshQuality = (TOD_MeshQualityType)Mathf.Clamp(value - 1, 0, 2);
        }
        Shader.globalMaximumLOD = SettingsDefault.ShaderLod;
        QualitySettings.SetQualityLevel(value);
    }

    public void SetAutoSavePeriod(int value)
    {
        SettingsDefault.AutosavePeriod = value;
    }
}
