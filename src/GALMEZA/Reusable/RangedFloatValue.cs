using System;
using UnityEngine;

namespace GALMEZA.Reusable
{
    /// <summary>
    /// A float kept between the minimum and the maximum of its range.
    /// </summary>
    [Serializable]
    public class RangedFloatValue : RangedFloat
    {
        [SerializeField] private float _value;

        /// <summary>
        /// Raised when the value reaches the minimum from above.
        /// </summary>
        public event Action OnBecomeMin;

        public RangedFloatValue(float minValue, float maxValue, float value) : base(minValue, maxValue)
        {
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
