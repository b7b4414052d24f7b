/*
 * Plain equipable item data: an equip reference plus durability and stat properties such as
 * defense, absorption, stamina factor, run speed and bonus slots, with no logic of its own.
 */
using GALMEZA.Game.Enums;

namespace GALMEZA.Game.DataBase
{
    public class Armour : BaseItem, IEquipable
    {
        public EquipReference EquipReference { get; set; }

        public int Durability { get; set; }

        public float StaminaFactor { get; set; }

        public float Defense { get; set; }

        public float DamageAbsorption { get; set; }

        public float RunSpeed { get; set; }

        public int BonusInventorySlots { get; set; }

        public int BonusQuickSlots { get; set; }

    }

}
