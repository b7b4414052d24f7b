using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using UnityEngine;

/// <summary>
/// The time of day: DayCycle runs over one day in minutes, so its Percents is the share of the
/// day that has passed.
/// </summary>
public class DayCycleManager : SingletonMonoBehaviour<DayCycleManager>
{
    public const float DAY_MINUTES = 24 * 60;

    public RangedFloatValue DayCycle = new RangedFloatValue(0, DAY_MINUTES, DAY_MINUTES / 4);
}
