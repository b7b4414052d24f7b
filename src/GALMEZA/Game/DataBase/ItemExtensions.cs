using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// The item lookups of DataBaseManager called on an item's id or name.
    /// </summary>
    public static class ItemExtensions
    {
        public static Sprite ToSprite(this int id)
        {
            return DataBaseManager.ToSprite(id);
        }

        public static Sprite ToSprite(this string name)
        {
            return DataBaseManager.ToSprite(name);
        }

        public static string IdToName(this int id)
        {
            return DataBaseManager.IdToName(id);
        }

        public static string ClearName(this string name)
        {
            return DataBaseManager.ClearName(name);
        }

        /// <summary>
        /// The number of the item's ItemTypes, read from its id.
        /// </summary>
        public static int ToItemType(this int id)
        {
            return DataBaseManager.IdToTypeId(id);
        }
    }
}
