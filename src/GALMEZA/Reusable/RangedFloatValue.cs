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

        /// <summary>
        /// Raised when the value reaches the minimum from above.
        /// </summary>
        public event Action OnBecomeMin;

        public RangedFloatValue(float minValue, float maxValue, float value)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            CurrentValue = value;
        }

        public float CurrentValue
        {
            get { return _value; }
            set
            {
                var wasAboveMin = _value > MinValue;
                _value = Mathf.Clamp(value, MinValue, MaxValue);
                if (wasAboveMin && _value <= MinValue && OnBecomeMin != null)
                {
                    OnBecomeMin();
                }
            }
        }

        /// <summary>
        /// Where the value stands between the minimum (0) and the maximum (1).
        /// </summary>
        public float Percents
        {
            get { return Mathf.InverseLerp(MinValue, MaxValue, _value); }
            set { CurrentValue = Mathf.Lerp(MinValue, MaxValue, value); }
        }

        /// <summary>
        /// A random value between the minimum and the maximum.
        /// </summary>
        public float RandomValue
        {
            get { return UnityEngine.Random.Range(MinValue, MaxValue); }
        }

        public void SetCurrentToMax()
        {
            CurrentValue = MaxValue;
        }

        /// <summary>
        /// Adds without keeping the value in its range.
        /// </summary>
        public void AddUnclamped(float value)
        {
            _value += value;
        }
    }
}
