/*
 * Holds a serializable minimum and maximum and returns a new random float between them on every
 * read of RandomValue.
 */
using System;
using UnityEngine;

namespace GALMEZA.Reusable
{
    /// <summary>
    /// A range to pick random floats from.
    /// </summary>
    [Serializable]
    public class RangedFloat
    {
        public float MinValue;
        public float MaxValue;

        public RangedFloat(float minValue, float maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public float RandomValue
        {
            // Unity's float Range includes both ends, so equal bounds always return that value.
            get { return UnityEngine.Random.Range(MinValue, MaxValue); }
        }
    }
}
