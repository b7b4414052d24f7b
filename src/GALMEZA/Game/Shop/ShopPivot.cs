using System;
using SQLite4Unity3d;

namespace GALMEZA.Game.Shop
{
    /// <summary>
    /// A store product's offer: the product id (ShopName) and the ShopId of its ShopBalance rows.
    /// </summary>
    [Serializable][Table("ShopPivot")] public class ShopPivot
    {
        public string ShopName { get; set; }
        public int ShopId { get; set; }
    }
}
