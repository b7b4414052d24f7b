using System.Collections.Generic;
using GALMEZA.Game.AI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Patterns;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays the part of the item sources: items picked up from a drop, the inventory's view of a
    /// record, and a character's weapon as its AI reads it.
    /// </summary>
    public class Items : MonoBehaviour
    {
        /// <summary>"id count [id count ...]": a drop's items go into the inventory.</summary>
        public void Drop(string idCounts)
        {
            string[] words = idCounts.Split(' ');
            var records = new List<InventoryRecord>();
            for (int i = 0; i + 1 < words.Length; i += 2)
            {
                int id = int.Parse(words[i]);
                records.Add(new InventoryRecord { Id = id, Count = int.Parse(words[i + 1]), Name = DataBaseManager.IdToName(id) });
            }
            Singleton<DataBaseManager>.Instance.AddInventoryRecords(records);
        }

        public void Show(int id)
        {
            var record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Id == id);
            Debug.Log("[Items] -> " + (record?.ToString() ?? "No record " + id));
        }

        /// <summary>The weapon a character holds and the attack its AI takes from it.</summary>
        public void Npc(string path)
        {
            var ai = GameObject.Find(path).GetComponent<SmartAI>();
            var model = ai.GetComponent<EquipVisualController>()._weaponEquiped;
            var weapon = model ? DataBaseManager.BalanceDataBase.GetRecord<Weapon, UltimateData>(x => x.Name == model.name) : null;
            Debug.Log($"[Items] -> {path} holds {weapon?.Name ?? "nothing"} (damage {weapon?.Damage}, range {weapon?.AttackRange}): damage {ai.Data.DamageScores}, distance {ai.Data.AttackDistance}");
        }
    }
}
