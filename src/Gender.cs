/// <summary>
/// The player's gender; Male is the value read when none has been chosen.
/// </summary>
public enum Gender
{
    Male = 0,
    Female = 1
}
