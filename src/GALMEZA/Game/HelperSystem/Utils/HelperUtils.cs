using System.Collections.Generic;
using GALMEZA.Game.DataBase;

namespace GALMEZA.Game.HelperSystem.Utils
{
    public static class HelperUtils
    {
        /// <summary>
        /// The item types that the player can equip (their ItemTypes numbers, as
        /// DataBaseManager.IdToTypeId gives an item's type).
        /// </summary>
        public static List<int> GetCanEquipItemsID()
        {
            return new List<int> { (int)ItemTypes.Armour, (int)ItemTypes.Weapon, (int)ItemTypes.Supply };
        }
    }
}
