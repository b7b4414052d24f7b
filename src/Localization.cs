/// <summary>
/// The game's texts in the player's language. English is the game's own language: its texts are
/// their own keys, so no table is loaded for it.
/// </summary>
public static class Localization
{
    public static event System.Action<string> OnLocalizationChanged;

    /// <summary>
    /// The language menu's choice, told to the listeners; the texts stay English, as no tables ship.
    /// </summary>
    public static void SetLanguage(string locale)
    {
        OnLocalizationChanged?.Invoke(locale);
    }

    /// <summary>
    /// The tip's text in the player's language, or an empty string when that language has no text
    /// for it (callers then show the key itself).
    /// </summary>
    public static string GetTip(string key)
    {
        return string.Empty;
    }

    /// <summary>
    /// The text of a key within a category (e.g. "Item." and "Axe"); in English, the key itself.
    /// </summary>
    public static string GetValueWithinCategory(string category, string key)
    {
        return key;
    }

    /// <summary>
    /// The shown name of an item from its name in the data; in English, that name itself.
    /// </summary>
    public static string GetItemName(string itemName)
    {
        return GetValueWithinCategory("Item.", itemName);
    }
}
