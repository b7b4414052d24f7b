/*
 * Shows or hides the tip that TipsManager passes in through its CurrentTip setter: a null tip
 * hides it, any other tip shows it with localized text. Showing and hiding only switch the enabled
 * flags of the text, background and border, never the GameObject.
 */
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Tips
{
    /// <summary>
    /// Simple ui controller
    /// </summary>
    public class TipsUIController : UIController
    {
        [SerializeField] private Text _tipText;

        /// <summary>
        /// Optional
        /// </summary>
        [Header("Nullable")]
        [SerializeField] private Image _background;

        /// <summary>
        /// Optional
        /// </summary>
        [Header("Nullable")]
        [SerializeField] private Image _border;

        /// <summary>
        /// Assign tip to UI
        /// </summary>
        /// <param name="msg">Tip</param>
        public void SetTip(GameTip msg)
        {
            if (msg == null)
            {
                SetActive(false);
                return;
            }

            SetActive(true);
            // When Localization.GetTip returns an empty string the raw message is shown, so text
            // with no localized entry still appears as typed.
            _tipText.text = Localization.GetTip(msg.Message) == string.Empty ? msg.Message : Localization.GetTip(msg.Message);
            _tipText.color = Color.white;
        }

        public override void SetActive(bool state = false)
        {
            if (_background) _background.enabled = state;
            if (_border) _border.enabled = state;
            if (_tipText) _tipText.enabled = state;
        }
    }
}
