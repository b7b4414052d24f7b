using System;
using GALMEZA.Game.DataBase;

namespace GALMEZA.Game.Interact
{
    /// <summary>
    /// An item a source can drop, with the chance (0..1) that it drops.
    /// </summary>
    [Serializable]
    public class PairInvenyoryRecordRate
    {
        public InventoryRecord record;
        public float rate;
    }
}
