namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// Splits an object's name from what the engine or the game appends to it: "Deer 3" and
    /// "Deer(Clone)" both give "Deer".
    /// </summary>
    public static class DataTransporter
    {
        public static readonly char[] REGEX_SPLIT_KEY = { ' ', '(' };
    }
}
