using System;
using UnityEngine;

namespace GALMEZA.Reusable
{
    /// <summary>
    /// A float kept between a minimum and a maximum.
    /// </summary>
    [Serializable]
    public class RangedFloatValue
    {
        public float MinValue;
        public float MaxValue;
        [SerializeField] private float _value;

        public RangedFloatValue(float minValue, float maxValue, float value)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Value = value;
        }

        public float Value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(value, MinValue, MaxValue); }
        }

        /// <summary>
        /// Where the value stands between the minimum (0) and the maximum (1).
        /// </summary>
        public float Percents
        {
            get { return Mathf.InverseLerp(MinValue, MaxValue, _value); }
            set { Value = Mathf.Lerp(MinValue, MaxValue, value); }
        }
    }
}
