/*
 * Serializable mapping from one ambient sound state to the sound zones that belong to it.
 */
using System;
using UnityEngine;
[Serializable]
public class Pair_AmbientState_SoundZones
{
    public AmbientSoundState state;
    public SoundZone[] zones;
}
