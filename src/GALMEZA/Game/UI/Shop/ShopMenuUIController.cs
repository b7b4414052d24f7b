using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Shop;
using GALMEZA.Portable.Pool;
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
        [SerializeField] private Transform _slotsRoot;
        [SerializeField] private GameObject _slotPrefab;

        /// <summary>
        /// The screen lays out its entries each time it is shown, whichever control opened it.
        /// </summary>
        public override void OnActivate(bool state)
        {
            if (state)
            {
                CreateShopSlots();
            }
        }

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

        /// <summary>
        /// Lays out the shop's entries, the rows of the balance table ShopBalance in the order of
        /// their offers: each slot shows what it gives and its price.
        /// </summary>
        public void CreateShopSlots()
        {
            SmartPool.Instance.DespawnAll(_slotsRoot);
            ShopBalance[] balances = DataBaseManager.BalanceDataBase.GetRecords<ShopBalance, ShopBalance>(x => true);
            Debug.Log("[ShopMenuUIController] -> CreateShopSlots " + (balances == null ? 0 : balances.Length));
            foreach (var balance in (balances ?? new ShopBalance[0]).OrderBy(x => x.ShopId))
            {
                var slot = SmartPool.Instance.Spawn(_slotPrefab, _slotsRoot, Vector3.one).GetComponent<SimpleUISlot>();
                slot.Clear();
                slot.Init(balance.ItemCount + " " + balance.ShopKey, null, Color.white);
                slot.GetModule<DescriptionUIModule>().SetDescription(balance.Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
