using System;

/// <summary>
/// The game's clock.
/// </summary>
public static class TimeManager
{
    public static DateTime CurrentDateTime => DateTime.Now;
}
