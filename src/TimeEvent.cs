using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A timed window kept in PlayerPrefs under its key: it starts a delay after its stored start time
/// and lasts its duration, both in minutes; a negative duration never ends.
/// </summary>
[Serializable]
public class TimeEvent
{
    [SerializeField] private string _key;
    [SerializeField] private float _delay;
    [SerializeField] private float _duration;

    public bool IsInited { get; private set; }

    public TimeEvent(string key, float delay, float duration)
    {
        _key = key;
        _delay = delay;
        _duration = duration;
    }

    /// <summary>
    /// Reads the stored start time; true when the event is stored and in force now.
    /// </summary>
    public bool Load()
    {
        IsInited = PlayerPrefs.HasKey(_key);
        bool inForce = false;
        if (IsInited)
        {
            DateTime start = DateTime.Parse(PlayerPrefs.GetString(_key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).AddMinutes(_delay);
            DateTime now = TimeManager.CurrentDateTime;
            inForce = now >= start && (_duration < 0 || now < start.AddMinutes(_duration));
        }
        Debug.Log($"[TimeEvent] -> Load {_key}: {inForce}");
        return inForce;
    }
}
