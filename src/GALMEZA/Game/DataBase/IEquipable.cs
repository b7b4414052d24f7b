using GALMEZA.Game.Enums;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// An item that takes an equipment slot and wears out.
    /// </summary>
    public interface IEquipable
    {
        EquipReference EquipReference { get; }

        int Durability { get; }
    }
}
