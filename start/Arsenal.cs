using System.Collections.Generic;
using GALMEZA.Game.AI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Patterns;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays the part of the item sources and the inventory's context menu for the weapons' jobs:
    /// items found as a drop, the "Equip Weapon" and "Take" actions on an item's record, the
    /// inventory's view of a record, and a character's weapon as its AI reads it.
    /// </summary>
    public class Arsenal : MonoBehaviour
    {
        /// <summary>"id count": the items go into the inventory.</summary>
        public void Drop(string idCount)
        {
            string[] words = idCount.Split(' ');
            int id = int.Parse(words[0]);
            var record = new InventoryRecord { Id = id, Count = int.Parse(words[1]), Name = DataBaseManager.IdToName(id) };
            Singleton<DataBaseManager>.Instance.AddInventoryRecords(new List<InventoryRecord> { record });
        }

        /// <summary>Equips (a weapon) or takes (a supply) the inventory's record of the item.</summary>
        public void Use(int id) => PlayerEquipManager.Instance.Equip(Record(id));

        public void Show(int id) => Debug.Log("[Arsenal] -> " + (Record(id)?.ToString() ?? "No record " + id));

        /// <summary>The weapon a character holds and the attack its AI takes from it.</summary>
        public void Npc(string path)
        {
            var ai = GameObject.Find(path).GetComponent<SmartAI>();
            var model = ai.GetComponent<EquipVisualController>()._weaponEquiped;
            var weapon = model ? DataBaseManager.BalanceDataBase.GetRecord<Weapon, UltimateData>(x => x.Name == model.name) : null;
            Debug.Log($"[Arsenal] -> {path} holds {weapon?.Name ?? "nothing"} (damage {weapon?.Damage}, range {weapon?.AttackRange}): damage {ai.Data.DamageScores}, distance {ai.Data.AttackDistance}");
        }

        static InventoryRecord Record(int id) => DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Id == id);
    }
}
