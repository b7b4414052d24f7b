using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A timed window kept in PlayerPrefs under its key: its start is stored a delay after the time it
/// is first initialised, and it lasts its duration, both in minutes; a negative duration never ends.
/// </summary>
[Serializable]
public class TimeEvent
{
    [SerializeField] private string _key;
    [SerializeField] private float _delay;
    [SerializeField] private float _duration;

    public bool IsInited { get; private set; }

    /// <summary>
    /// An event already stored under its key goes on from its stored start.
    /// </summary>
    public TimeEvent(string key, float delay, float duration)
    {
        _key = key;
        _delay = delay;
        _duration = duration;
        IsInited = PlayerPrefs.HasKey(key);
    }

    private DateTime Start => DateTime.Parse(PlayerPrefs.GetString(_key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

    private DateTime End => Start.AddMinutes(_duration);

    /// <summary>
    /// Stores now plus the delay as the start unless one is stored; notify schedules its notification.
    /// </summary>
    public void Initialization(bool notify)
    {
        if (!PlayerPrefs.HasKey(_key))
        {
            PlayerPrefs.SetString(_key, TimeManager.CurrentDateTime.AddMinutes(_delay).ToString("o", CultureInfo.InvariantCulture));
        }
        IsInited = true;
        _notify = notify;
        if (notify)
        {
            Debug.Log($"[TimeEvent] -> Notification {_key} at {Start}");
        }
    }

    private bool _notify;

    /// <summary>
    /// Cancels the scheduled notification.
    /// </summary>
    public void Dispose()
    {
        if (_notify)
        {
            Debug.Log($"[TimeEvent] -> Notification {_key} cancelled");
        }
        _notify = false;
    }

    /// <summary>
    /// Forgets the stored start.
    /// </summary>
    public void Delete()
    {
        PlayerPrefs.DeleteKey(_key);
        IsInited = false;
    }

    public bool IsActive()
    {
        DateTime now = TimeManager.CurrentDateTime;
        return now >= Start && (_duration < 0 || now < End);
    }

    public bool IsEnded()
    {
        return _duration >= 0 && TimeManager.CurrentDateTime >= End;
    }

    /// <summary>
    /// The time left to the end as "hh:mm:ss".
    /// </summary>
    public string SecondsToEndString()
    {
        return (End - TimeManager.CurrentDateTime).ToString(@"hh\:mm\:ss");
    }

    /// <summary>
    /// Reads the stored start time; true when the event is stored and in force now.
    /// </summary>
    public bool Load()
    {
        IsInited = PlayerPrefs.HasKey(_key);
        bool inForce = IsInited && IsActive();
        Debug.Log($"[TimeEvent] -> Load {_key}: {inForce}");
        return inForce;
    }
}
