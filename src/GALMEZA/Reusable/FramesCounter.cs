/*
 * Measures frames per second over fixed real-time windows and reports each change through an
 * event. FramesCounterManager owns the counters, ticks every one of them from its own Update and
 * hands out one shared counter per measuring period. FramesCounterUIController subscribes to one
 * counter while it is enabled and prints each new reading.
 */
using GALMEZA.Portable.Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Reusable
{
    [Serializable]
    public class FramesCounter
    {
        public FramesCounter(float fpsMeasurePeriod)
        {
            this._fpsMeasurePeriod = fpsMeasurePeriod;
        }

        public float FpsMeasurePeriod { get { return _fpsMeasurePeriod; } }
		
        private int m_FpsAccumulator = 0;
        private int m_CurrentFps;
        private float _fpsMeasurePeriod = float.MaxValue;
        /// <summary>
        /// Because this starts at float.MinValue, the first Update's threshold is passed at once,
        /// so the first reading comes from a single frame: with a period of 0.3 it is (int)(1 /
        /// 0.3) = 3.
        /// </summary>
        private float m_FpsNextPeriod = float.MinValue;

        public event Action<int> OnChange;
        public int CurrentFps
        {
            get { return this.m_CurrentFps; }
            private set
            {
                // Only a changed value raises OnChange, so listeners are not called while the rate
                // stays the same.
                if (this.m_CurrentFps != value)
                {
                    this.m_CurrentFps = value;
                    if (this.OnChange != null ) this.OnChange(value);
                }
            }
        }

        public void Update()
        {
            this.m_FpsAccumulator++;
            if (Time.realtimeSinceStartup > this.m_FpsNextPeriod + _fpsMeasurePeriod)
            {
                // The frames counted since the last window are divided by the period length and
                // truncated: 18 frames over 0.3 seconds gives 60.
                this.CurrentFps = (int)(this.m_FpsAccumulator / this._fpsMeasurePeriod);
                this.m_FpsAccumulator = 0;
                this.m_FpsNextPeriod = Time.realtimeSinceStartup;
            }
        }
    }

    public class FramesCounterManager : GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<FramesCounterManager>
    {
        private List<FramesCounter> _counters = new List<FramesCounter>
        {
            new FramesCounter(0.3f),
            new FramesCounter(3)
        };

        public FramesCounter GetCouner(float rate)
        {
            // A counter within 0.1 of the requested period is reused, so 0.25 returns the 0.3
            // counter while 1.0 adds a new one.
            FramesCounter counter = _counters.FirstOrDefault(x => Math.Abs(x.FpsMeasurePeriod - rate) < 0.1f);
            if (counter == null)
            {
                counter = new FramesCounter(rate);
                _counters.Add(counter);
            }

            return counter;
        }


        private void Init()
        {
            this._counters = new List<FramesCounter>
            {
                new FramesCounter(0.3f),
                new FramesCounter(3)
            };
        }

        private void Update()
        {
            if (this._counters == null)
                this.Init();

            for(int i = 0; i < this._counters.Count; ++i)
            {
                this._counters[i].Update();
            }
        }
    }

    [RequireComponent(typeof(Text))]
    public class FramesCounterUIController : MonoBehaviour
    {
        public Text display;
        public float targetRate = 0.3f;
        public const string DISPLAY_FORMAT = "FPS {0}";
        private void OnEnable() { GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<FramesCounterManager>.Instance.GetCouner(this.targetRate).OnChange += this.UpdateUI; }
        /// <summary>
        /// The same targetRate yields the counter that OnEnable subscribed to, so the handler is
        /// removed from that instance.
        /// </summary>
        private void OnDisable() { GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<FramesCounterManager>.Instance.GetCouner(this.targetRate).OnChange -= this.UpdateUI; }

        public void UpdateUI(int fps)
        {
            this.display.text = string.Format(DISPLAY_FORMAT, fps);
        }
    }
}
