namespace GALMEZA.Game.Enums
{
    /// <summary>
    /// The slot an equipable item takes; None cannot be equipped.
    /// </summary>
    public enum EquipReference
    {
        None,
        Weapon,
        Supply,
        Armour
    }
}
