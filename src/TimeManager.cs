using System;
using UnityEngine;

/// <summary>
/// The game's clock: the time at launch, advanced by the real time since startup.
/// </summary>
public static class TimeManager
{
    private static readonly DateTime _launch = DateTime.Now.AddSeconds(-Time.realtimeSinceStartup);

    public static DateTime CurrentDateTime => _launch.AddSeconds(Time.realtimeSinceStartup);
}
