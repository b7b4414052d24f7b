namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// The kind of an item, carried in its id: (10 + type) millions, e.g. 13000001 is a weapon.
    /// </summary>
    public enum ItemTypes
    {
        Armour = 1,
        Destroy,
        Weapon,
        Consumable,
        Constructions,
        Supply,
        Chest,
        Crystals
    }
}
