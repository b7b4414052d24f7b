/*
 * Row type for instance saves, keyed in SQLite by HandlerId so each handler has one row. One
 * constructor copies HandlerId and Scene out of an InstanceSave, and SetSnapshot writes both back.
 */
namespace GALMEZA.Game.AI
{
    using SQLite4Unity3d;

    using GALMEZA.Game.SaveLoadModule;
    using GALMEZA.Patterns;
    using UnityEngine;

    public class InstanceSaveData
    {

        public InstanceSaveData()
        {
            
        }

        public InstanceSaveData(InstanceSave InstanceSave)
        {
            HandlerId = InstanceSave.HandlerId;
            Scene = InstanceSave.Scene;
        }

        public void SetSnapshot(InstanceSave InstanceSave)
        {
            InstanceSave.HandlerId = HandlerId;
            InstanceSave.Scene = Scene;
        }

        [PrimaryKey]
        public int HandlerId { get; set; }
        public string Scene { get; set; }



    }
}
