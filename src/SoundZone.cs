/*
 * Ambient sound zone: an axis-aligned box built from the object's world scale and Pivot. It
 * carries the AmbientSoundState that applies inside it and registers with SoundZoneManager
 * whenever it is enabled.
 */
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using System;
using UnityEngine;
public class SoundZone : MonoBehaviour
{
    public AmbientSoundState state;
    public Vector3 Pivot;
    public Bounds Bounds;

    [ContextMenu("InitializeBounds")]
    public void InitializeBounds()
    {
        Bounds.center = transform.position + Vector3.Scale(Pivot, transform.lossyScale);
        Bounds.size = transform.lossyScale;
    }

    public bool Check(Vector3 position)
    {
        return Bounds.Contains(position);
    }
    public void OnEnable()
    {
        // AddZone ignores duplicates, so enabling the zone repeatedly registers it only once.
        SingletonMonoBehaviour<SoundZoneManager>.Instance.AddZone(this);
    }
    public void OnValidate()
    {
        InitializeBounds();
    }
}
