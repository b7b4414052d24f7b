using SQLite4Unity3d;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// The version of the balance data, one row of its table.
    /// </summary>
    [Table("BalanceVersion")] public class BalanceVersion
    {
        public string Version { get; set; }
    }
}
