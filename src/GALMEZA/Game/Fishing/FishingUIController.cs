/*
 * Parent panel of the fishing screen. It holds the pull and swipe sub-panels, a title text, and a
 * cancel action that ends the session through FishingSystem.Break. It reports itself under the
 * Fishing controller name.
 */
using UnityEngine;
using UnityEngine.UI;

using GALMEZA.Portable.UI;
using GALMEZA.Patterns;

namespace GALMEZA.Game.Fishing
{
    public class FishingUIController : UIControllerParent
    {
        [SerializeField]
        [Header("Pull")]
        UIController _panelPull;
        [Header("Swipe")]
        [SerializeField]
        UIController _panelSwipe;
        [SerializeField]
        [Header("Skip button:")]
        GameObject _breakButton;
        public Text Title;

        /// <summary>
        /// Returns this so calls can chain, as WaitForFish does. A missing Title is skipped.
        /// </summary>
        public FishingUIController SetTitle(string str)
        {
            if (Title)
                Title.text = str;
            return this;
        }

        public void Cancel()
        {
            Singleton<FishingSystem>.Instance.Break();
        }

        public override ControllerNames Name
        {
            get
            {
                return ControllerNames.Fishing;
            }
        }
    }
}
