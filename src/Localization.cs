/// <summary>
/// The game's texts in the player's language. English is the game's own language: its texts are
/// their own keys, so no table is loaded for it.
/// </summary>
public static class Localization
{
    /// <summary>
    /// The tip's text in the player's language, or an empty string when that language has no text
    /// for it (callers then show the key itself).
    /// </summary>
    public static string GetTip(string key)
    {
        return string.Empty;
    }
}
