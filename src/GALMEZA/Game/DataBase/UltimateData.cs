namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// One property of an item in the balance database: the item's rows together make its record.
    /// </summary>
    public class UltimateData
    {
        public int Id { get; set; }
        public string PropertyName { get; set; }
        public string Value { get; set; }
    }
}
