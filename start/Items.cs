using System;
using System.Collections.Generic;
using System.Reflection;
using GALMEZA.Game.AI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Patterns;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays the part of the item sources and the inventory's context menu: items picked up from a
    /// drop, the context action on an item's inventory record ("Eat / Drink", "Equip Weapon",
    /// "Equip Armour", "Take"), which the menu raises as its static events, the inventory's view of
    /// a record, and a character's weapon as its AI reads it.
    /// </summary>
    public class Items : MonoBehaviour
    {
        static readonly Dictionary<ItemTypes, string> Actions = new Dictionary<ItemTypes, string>
        {
            { ItemTypes.Consumable, "OnEat" }, { ItemTypes.Weapon, "OnCallEquip" }, { ItemTypes.Armour, "OnCallEquip" }, { ItemTypes.Supply, "OnTakeSupply" }
        };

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

        /// <summary>The context action on the inventory's record of the item.</summary>
        public void Use(int id)
        {
            var record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Id == id);
            if (record == null || record.Count <= 0 || !Actions.TryGetValue(DataBaseManager.IdToType(id), out string action))
            {
                Debug.Log("[Items] -> Nothing to use: " + id);
                return;
            }
            var handler = (Action<InventoryRecord>)typeof(ContextMenuUIController).GetField(action, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            handler?.Invoke(record);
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
