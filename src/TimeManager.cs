using System;
using UnityEngine;

/// <summary>
/// The game's clock: the device's time at the start, advanced by the time the game has run since.
/// </summary>
public static class TimeManager
{
    private static readonly DateTime _startDateTime = DateTime.Now;

    public static DateTime CurrentDateTime => _startDateTime.AddSeconds(Time.realtimeSinceStartup);
}
