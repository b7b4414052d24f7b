/*
 * Shows swipe progress by writing the given value into an image's fill amount, and skips the write
 * when no image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

using GALMEZA.Portable.UI;

namespace GALMEZA.Game.Fishing
{
    public class FishingSwipeUIController : UIController
    {
        [SerializeField]
        Image _fillProgress;

        public void SetFill(float percents)
        {
            if (_fillProgress)
                _fillProgress.fillAmount = percents;
        }
    }
}
