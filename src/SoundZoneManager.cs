/*
 * Registry of sound zones that resolves a position either to all containing zones or to the
 * smallest one.
 */
using GALMEZA.Portable.Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundZoneManager : SingletonMonoBehaviour<SoundZoneManager>
{
    public List<SoundZone> SoundZones = new List<SoundZone>();

    public void AddZone(SoundZone zone)
    {
        if (!SoundZones.Contains(zone)) SoundZones.Add(zone);
    }
    public SoundZone[] CheckZones(Vector3 position)
    {
        return SoundZones.Where(x => x.Check(position)).ToArray();
    }
    public SoundZone GetZone(Vector3 position)
    {
        return GetSmalest(SoundZones.Where(x => x.Check(position)));
    }
    /// <summary>
    /// Size is the squared length of the zone's world scale. The strict comparison keeps the first
    /// of equal sizes, and empty input returns null. Example: scales (10,10,10) and (4,20,4) give
    /// 300 and 432, so the first wins.
    /// </summary>
    public SoundZone GetSmalest(IEnumerable<SoundZone> zones)
    {
        float size = float.MaxValue;
        SoundZone returned = null;

        foreach (var zone in zones)
        {
            float tempSize = zone.transform.lossyScale.sqrMagnitude;
            if (tempSize < size)
            {
                returned = zone;
                size = tempSize;
            }
        }
        return returned;
    }

}
