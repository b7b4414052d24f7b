using System;
using SQLite4Unity3d;

namespace GALMEZA.Game.Shop
{
    /// <summary>
    /// One reward of a shop offer: ItemCount of the currency ShopKey, given with the probability
    /// Chance (0 to 1). The rows of one offer share a ShopId.
    /// </summary>
    [Serializable][Table("ShopBalance")] public class ShopBalance
    {
        public int ShopId { get; set; }
        public string ShopKey { get; set; }
        public int ItemCount { get; set; }
        public float Chance { get; set; }
        /// <summary>The offer's price in the store's currency, shown in the shop.</summary>
        public float Price { get; set; }
    }
}
