using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// The database tools that the editor's context menu gives the developer: items read from the
    /// shipped balance data, and records added to DataBaseManager's game database of the save slot,
    /// which a save writes.
    /// </summary>
    public class DataBaseConsole : MonoBehaviour
    {
        UltimateDataService _balance;

        UltimateDataService Game => DataBaseManager.GameDataBase;

        void Awake()
        {
            _balance = new UltimateDataService("BalanceUltimate.db");
        }

        public void Weapon(int id)
        {
            Weapon weapon = _balance.GetRecord<Weapon, UltimateData>(x => x.Id == id);
            Debug.Log("[DataBaseConsole] -> " + (weapon == null ? "No item " + id : weapon + $" Durability={weapon.Durability}, AttackRange={weapon.AttackRange}"));
        }

        public void Food(string name)
        {
            Food[] foods = _balance.GetRecords<Food, UltimateData>(x => x.Name == name);
            foreach (var food in foods ?? new Food[0])
                Debug.Log($"[DataBaseConsole] -> {food} FoodRegen={food.FoodRegen}, HealthRegen={food.HealthRegen}, WaterRegen={food.WaterRegen}, EnergyRegen={food.EnergyRegen}");
            if (foods == null)
                Debug.Log("[DataBaseConsole] -> No item " + name);
        }

        /// <summary>A recipe: what it makes and what it takes.</summary>
        public void Recipe(int id)
        {
            foreach (var pivot in _balance.GetRecords<CraftPivot, CraftPivot>(x => x.RecepieId == id) ?? new CraftPivot[0])
                Debug.Log($"[DataBaseConsole] -> {pivot} x{pivot.ResultCount} in {pivot.Time}s");
            foreach (var part in _balance.GetRecords<CraftRecord, CraftRecord>(x => x.RecepieId == id) ?? new CraftRecord[0])
                Debug.Log($"[DataBaseConsole] -> takes {part.ResourceId} x{part.ResourceCount}");
        }

        InventoryRecord Record(string id, string count)
        {
            int item = int.Parse(id);
            return new InventoryRecord { Id = item, Count = int.Parse(count), Durability = 100, Name = _balance.GetRecord<UltimateData>(x => x.Id == item && x.PropertyName == "Name")?.Value };
        }

        /// <summary>"id count": a copy of the record is added to the inventory, stacking on its id.</summary>
        public void Add(string idCount)
        {
            string[] words = idCount.Split(' ');
            InventoryRecord record = Record(words[0], words[1]);
            Game.AddRecord(record.Copy(), x => x.Id == record.Id, (stored, added) => stored + added);
        }

        /// <summary>"id count": DataBaseManager's "AddInventoryRecordLimited": the item stacks up to 1000, the rest is dropped.</summary>
        public void Stack(string idCount)
        {
            string[] words = idCount.Split(' ');
            Singleton<DataBaseManager>.Instance.AddInventoryRecordLimited(Record(words[0], words[1]));
        }

        /// <summary>"id1 id2": one of each item, added together.</summary>
        public void Merge(string ids)
        {
            string[] words = ids.Split(' ');
            Debug.Log("[DataBaseConsole] -> " + (Record(words[0], "1") + Record(words[1], "1")));
        }

        /// <summary>"id handlerId": the inventory's record of the item is put into that chest.</summary>
        public void ToChest(string idHandler)
        {
            string[] words = idHandler.Split(' ');
            int id = int.Parse(words[0]);
            ChestRecord record = ChestRecord.FromInventoryRecord(Game.GetRecord<InventoryRecord>(x => x.Id == id), int.Parse(words[1]));
            Game.AddRecord(record, x => x.Id == record.Id && x.HandlerId == record.HandlerId, (stored, added) => stored + added);
        }

        public void Show()
        {
            foreach (var record in Game.GetCachedTableOrCreate<InventoryRecord>())
                Debug.Log("[DataBaseConsole] -> " + record);
            foreach (var record in Game.GetCachedTableOrCreate<ChestRecord>())
                Debug.Log("[DataBaseConsole] -> " + record);
        }
    }
}
