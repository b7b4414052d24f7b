/*
 * Writes a SettingsSerializable as XML to Settings.xml under the persistent data path and reads it
 * back; Load hands what it read to SettingsController, so that controller's instance must exist
 * before Load is called.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps the settings as XML in the data folder.
/// </summary>
public static class SaveLoadSetting
{
    private const string FILE_NAME = "Settings.xml";

    private static string FilePath => Path.Combine(Application.persistentDataPath, FILE_NAME);

    public static void Save(SettingsSerializable settings)
    {
        // File.Create truncates an existing file, so each save replaces the previous one whole.
        using (var stream = File.Create(FilePath))
        {
            new XmlSerializer(typeof(SettingsSerializable)).Serialize(stream, settings);
        }
        Debug.Log("[SaveLoadSetting] -> Save " + Describe(settings));
    }

    /// <summary>
    /// Reads the stored settings and applies them; false when none are stored or they cannot be read.
    /// </summary>
    public static bool Load()
    {
        if (!File.Exists(FilePath))
        {
            return false;
        }
        SettingsSerializable settings;
        try
        {
            using (var stream = File.OpenRead(FilePath))
            {
                settings = (SettingsSerializable)new XmlSerializer(typeof(SettingsSerializable)).Deserialize(stream);
            }
        }
        catch (InvalidOperationException)
        {
            // A file that is not valid XML for this type makes the serializer throw
            // InvalidOperationException; it counts like a missing file, and the current settings
            // stay untouched.
            return false;
        }
        SettingsController.Instance.SetupSettings(settings);
        Debug.Log("[SaveLoadSetting] -> Load " + Describe(settings));
        return true;
    }

    private static string Describe(SettingsSerializable settings)
    {
        return $"Quality {settings.GraphicsQuality}, ShaderLod {settings.ShaderLod}, Sensitivity {settings.Sensitivity}, Sound {settings.Sound}, AutosavePeriod {settings.AutosavePeriod}";
    }
}
