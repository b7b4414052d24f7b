using GALMEZA.Portable.UI;
using UnityEngine;

namespace GALMEZA.Game.UI.Shop
{
    /// <summary>
    /// The shop screen: a scrolled list of sections, each under its header.
    /// </summary>
    public class ShopMenuUIController : UIController
    {
        public RectTransform CoinsContentView;
        [SerializeField] private RectTransform _content;

        /// <summary>
        /// Scrolls the list so that the header is at its top.
        /// </summary>
        public void ScrollToHeader(RectTransform header)
        {
            _content.anchoredPosition = new Vector2(_content.anchoredPosition.x, -header.anchoredPosition.y);
        }
    }
}
