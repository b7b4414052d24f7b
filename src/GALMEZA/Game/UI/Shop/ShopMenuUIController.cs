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
        [SerializeField] private RectTransform[] _tabHeaders = new RectTransform[0];

        /// <summary>
        /// Scrolls the list so that the header is at its top.
        /// </summary>
        public void ScrollToHeader(RectTransform header)
        {
            _content.anchoredPosition = new Vector2(_content.anchoredPosition.x, -header.anchoredPosition.y);
        }

        /// <summary>
        /// Shows the offers of one tab (1: inventory slots) by scrolling to its section.
        /// </summary>
        public void CreateSlots(int tab)
        {
            Debug.Log("[ShopMenuUIController] -> CreateSlots " + tab);
            if (tab >= 0 && tab < _tabHeaders.Length)
            {
                ScrollToHeader(_tabHeaders[tab]);
            }
        }
    }
}
