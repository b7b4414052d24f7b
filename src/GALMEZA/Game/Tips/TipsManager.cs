using GALMEZA.Portable.Singletons;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GALMEZA.Game.Tips
{
    /// <summary>
    /// Global tips controller
    /// </summary>
    public class TipsManager : AutoSingletonMonoBehaviour<GALMEZA.Game.Tips.TipsManager>
    {
        public TipsUIController UIContoller;

        /// <summary>
        /// Pending tips, highest priority first; a message already present is not added again.
        /// </summary>
        public List<GameTip> _tips = new List<GALMEZA.Game.Tips.GameTip>(1);

        [SerializeField]
        private GameTip _currentTip;

        /// <summary>
        /// Add tip
        /// </summary>
        /// <param name="message">Message that should be localized</param>
        /// <param name="expirationTime">Time until tip will be removed</param>
        /// <param name="priority">The more - the better. Negative also allowed</param>
        public void AddTip(string message, float expirationTime = 3.0f, int priority = 0)
        {
            this.AddTip(new GameTip(message, expirationTime, priority));
        }

        /// <param name="type">Its priority</param>
        public void AddTip(string message, float expirationTime, TipsType type) => AddTip(message, expirationTime, (int)type);

        public void AddTip(GameTip tip)
        {
            if (this._tips.Any(x => x.Message == tip.Message))
                return;
            // Unscaled time keeps tips expiring while the game is paused.
            tip.StartTime = Time.unscaledTime;
            this._tips.Insert(this._tips.Count(x => x.Priority >= tip.Priority), tip);
        }

        /// <summary>
        /// Seek best tip
        /// </summary>
        private GameTip CalculateActiveTip()
        {

            // The index only advances on skipped tips; removing an expired one shifts the next
            // into place at the same index.
            for (int i = 0; i < _tips.Count;)
            {
                GameTip tip = _tips[i];

                if (Time.unscaledTime > tip.StartTime + tip.ExpirationTime)
                {
                    this._tips.Remove(tip);
                    continue;
                }

                // A tip with lower priority than the current one is skipped, so equal or higher
                // priority replaces it, and the first qualifying tip wins.
                if (this._currentTip != null && tip.Priority < _currentTip.Priority)
                {
                    ++i;
                    continue;
                }

                // The returned tip is left in the list, so it remains until it expires.
                return tip;
            }

            return null;
        }

        private void Start()
        {
            this.UIContoller.SetActive(false);
        }

        public GameTip CurrentTip
        {
            get
            {
                return this._currentTip;
            }
            set
            {
                // Only a change reaches the UI, so an unchanged tip is not re-rendered every
                // frame.
                if (this._currentTip != value)
                {
                    this._currentTip = value;
                    this.UIContoller.SetTip(this._currentTip);
                }

            }
        }


        private void Update()
        {
            // Runs every frame; null hides the UI once all tips have expired.
            this.CurrentTip = this.CalculateActiveTip();
        }
    }

    /// <summary>
    /// Tip that displayed by TipManager 
    /// </summary>
    [System.Serializable]
    public class GameTip
    {
        public int Priority;

        /// <summary>
        /// Used to determite outdated tips
        /// </summary>
        public float ExpirationTime;

        /// <summary>
        /// Should be localized
        /// </summary>
        public string Message;

        /// <summary>
        /// Should be assigned by usefull class!
        /// </summary>
        public float StartTime;

        /// <summary>
        /// Default tip
        /// </summary>
        /// <param name="message">Should be localized</param>
        /// <param name="expirationTime">Time until tip will be removed</param>
        /// <param name="priority">The more - the better. Negative also allowed</param>
        public GameTip(string message, float expirationTime = 1.0f, int priority = 0)
        {
            this.Message = message;
            this.ExpirationTime = expirationTime;
            this.Priority = priority;
            // Stays -1 until AddTip sets it to the time of adding.
            this.StartTime = -1.0f;
        }
    }
}
