namespace GALMEZA.Game.Enums
{
    /// <summary>
    /// How a weapon attacks, and which supply it takes.
    /// </summary>
    public enum AttackType
    {
        Melee,
        Bow,
        Crossbow,
        Spear,
        Fishing,
        Bucket,
        ShootOneHand
    }
}
