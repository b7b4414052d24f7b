using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Viewers of the shipped balance data (items and recipes, read through DataBaseManager's
    /// balance database) and of the save slot's game database, and the limited add and the merge of
    /// inventory records that the game's code does.
    /// </summary>
    public class DataBaseConsole : MonoBehaviour
    {
        UltimateDataService Balance => DataBaseManager.BalanceDataBase;

        UltimateDataService Game => DataBaseManager.GameDataBase;

        public void Weapon(int id)
        {
            Weapon weapon = Balance.GetRecord<Weapon, UltimateData>(x => x.Id == id);
            Debug.Log("[DataBaseConsole] -> " + (weapon == null ? "No item " + id : weapon + $" Durability={weapon.Durability}, AttackRange={weapon.AttackRange}"));
        }

        public void Food(string name)
        {
            Food[] foods = Balance.GetRecords<Food, UltimateData>(x => x.Name == name);
            foreach (var food in foods ?? new Food[0])
                Debug.Log($"[DataBaseConsole] -> {food} FoodRegen={food.FoodRegen}, HealthRegen={food.HealthRegen}, WaterRegen={food.WaterRegen}, EnergyRegen={food.EnergyRegen}");
            if (foods == null)
                Debug.Log("[DataBaseConsole] -> No item " + name);
        }

        /// <summary>A recipe: what it makes and what it takes.</summary>
        public void Recipe(int id)
        {
            foreach (var pivot in Balance.GetRecords<CraftPivot, CraftPivot>(x => x.RecepieId == id) ?? new CraftPivot[0])
                Debug.Log($"[DataBaseConsole] -> {pivot} x{pivot.ResultCount} in {pivot.Time}s");
            foreach (var part in Balance.GetRecords<CraftRecord, CraftRecord>(x => x.RecepieId == id) ?? new CraftRecord[0])
                Debug.Log($"[DataBaseConsole] -> takes {part.ResourceId} x{part.ResourceCount}");
        }

        static InventoryRecord Record(string id, string count)
        {
            int item = int.Parse(id);
            return new InventoryRecord { Id = item, Count = int.Parse(count), Durability = 100, Name = DataBaseManager.IdToName(item) };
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

        public void Show()
        {
            foreach (var record in Game.GetCachedTableOrCreate<InventoryRecord>())
                Debug.Log("[DataBaseConsole] -> " + record);
            foreach (var record in Game.GetCachedTableOrCreate<ChestRecord>())
                Debug.Log("[DataBaseConsole] -> " + record);
        }
    }
}
