/*
 * Holds two lazily opened static database services: a balance database for item data and a game
 * database for the current save. The inventory methods apply slot and stack limits, merge incoming
 * records by Id into the game database's cached table and raise static events for what was stored
 * or lost. Save events flush the cached inventory and chest tables through Write, and a save-id
 * change reconnects the game database to that save's file. Armour equip events adjust the bonus
 * slots that feed INVENTORY_LIMIT. The static helpers map ids to names, type numbers and icon
 * sprites through the balance database.
 */
using System;
using GALMEZA.Patterns;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using SQLite4Unity3d;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI;
using GALMEZA;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Enums;


namespace GALMEZA.Game.DataBase
{
	public class DataBaseManager : Singleton<DataBaseManager>
	{
		/// <summary>
		/// Both services are static, so every DataBaseManager instance and every static helper
		/// share the same two connections. Setting a field to null makes its getter open a new
		/// service on the next access.
		/// </summary>
		static  UltimateDataService _balanceDataBase;
		static UltimateDataService _gameDataBase;

		public const string DB_POSTFIX = "Ultimate";
		public const string DB_EXT = ".db";
		public const string GAME_DB_KEY = "Game";
		public const string ANDROID_KEY = "Android";
		public const string CONFIG_DB_KEY = "Balance";
		public const string DATABASE_SYNC_KEY = "DATABASE_SYNC";

		/// <summary>
		/// Slots available before armour bonuses and SLOT currency are added; see INVENTORY_LIMIT.
		/// </summary>
		private const int INVENTORY_LIMIT_BASE = 12;

		/// <summary>
		/// Most units one stack can hold in AddInventoryRecordLimited; anything above this comes
		/// back as overflow.
		/// </summary>
		public const int SLOT_STACK_LIMIT = 1000;
		/// <summary>
		/// Running total of BonusInventorySlots from equipped armour. OnArmourEquipedHandler
		/// changes it, and OnDestroy zeroes it because a static field outlives this object.
		/// </summary>
		public static int InventoryBonusSlots;

		public const string SPRITE_SHEET_PATH = "_allIcons";
		public const string ICONS_FOLDER = "Icons";

		public static UltimateDataService BalanceDataBase
		{
			get
			{
				// Opened once, on first access. If a BalanceUltimate.db file exists in
				// persistentDataPath, it is opened through the directory-plus-file constructor;
				// otherwise the service is built from the file name alone.
				if (_balanceDataBase == null)
				{
					if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + "BalanceUltimate.db"))
					{
						Debug.LogWarning("[DataBaseManager] -> Connectiong loaded balance. ");
						_balanceDataBase = new UltimateDataService(Application.persistentDataPath + Path.DirectorySeparatorChar, "BalanceUltimate.db");
					}
					else
					{
						_balanceDataBase = new UltimateDataService("BalanceUltimate.db");
					}
				}
				return _balanceDataBase;
			}
		}

		public static string gameDataBaseName
		{
			// The save id is put in front of the file name so each save has its own game database;
			// an id that prints as 2 gives 2AndroidGameUltimate.db.
			get { return SaveController.GlobalSaveId + "AndroidGameUltimate.db"; }
		}


		public static UltimateDataService GameDataBase
		{
			get
			{
				// Built lazily from the current save's name. After that, a save-id change
				// reconnects this same service in OnChangeId rather than creating a new one, and
				// DropGamaDataCache forces a new one on the next access.
				return _gameDataBase ?? (_gameDataBase = new UltimateDataService(gameDataBaseName));
			}
		}

		public void Awake()
		{
			SyncDataBaseVersions();
		}

		public bool IsSynced
		{
			// Only the key's presence counts; setting true stores an empty string under it.
			get { return PlayerPrefs.HasKey(DATABASE_SYNC_KEY); }
			set
			{
				if (value) PlayerPrefs.SetString(DATABASE_SYNC_KEY, string.Empty);
				else PlayerPrefs.DeleteKey(DATABASE_SYNC_KEY);
			}
		}

		private void SyncDataBaseVersions()
		{
		}

		#region [MENU METHODS]
		[ContextMenu("DropDataService")]
		public void DropDataService()
		{
			// Clearing both fields makes the next BalanceDataBase or GameDataBase access build new
			// services. The static variant below does the same without needing an instance.
			_balanceDataBase = null;
			_gameDataBase = null;
		}

		[ContextMenu("DropDataService")]
		public static void DropDataServiceCache()
		{
			_balanceDataBase = null;
			_gameDataBase = null;
		}

		public static void DropGamaDataCache()
		{
			_gameDataBase = null;
		}
		#endregion

		[ContextMenu("Weapon")]
		private void Weapon()
		{
			System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
			st.Start();
			// Context-menu timing probe. It queries the balance database for weapons whose Id
			// equals the inspector's _weaponId and logs the row count and the elapsed ticks.
			var rec = BalanceDataBase.GetRecords<Weapon, UltimateData>(x => x.Id == _weaponId);
			st.Stop();
			Debug.LogWarning(rec.Length + " Stopwatch " + st.ElapsedTicks);
			st.Reset();
		}

		[SerializeField] private int _weaponId = 13000001;
		[ContextMenu("Food")]
		private void Food()
		{
			// Builds the predicate by hand as an expression tree over Food. The field is read from
			// a constant holding this instance, so the current inspector value of _foodName is
			// used. Passing string's op_Equality gives the same value comparison as == on strings.
			var param = Expression.Parameter(typeof(Food), "x");

			System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
			st.Start();
			var rec = BalanceDataBase.GetRecords<Food, UltimateData>(Expression.Lambda<System.Func<Food, bool>>(
				// lambda = x => x.Name == _foodName
				Expression.Equal(// Name == _foodName
					Expression.Property(param, typeof(BaseItem).GetMethod("get_Name")),
					Expression.Field(Expression.Constant(this),typeof(DataBaseManager).GetField("_foodName",System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)),
					false
					, typeof(string).GetMethod("op_Equality",System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null,new System.Type[] { typeof(string), typeof(string) },null
				)), param));
			st.Stop();
			Debug.LogWarning(rec.Length + " Stopwatch " + st.ElapsedTicks);
			st.Reset();
		}
		[SerializeField] private string _foodName = "BadWater";
		/// <summary>
		/// Inspector-editable sample record used by the context-menu add and insert helpers.
		/// </summary>
		[SerializeField] private InventoryRecord _recordToAdd = new InventoryRecord(){Count = 19,Durability = 100,Id = 13000001, Name = "Default Name"};

		[ContextMenu("IncertOrReplaceInventoryRecord")]
		private void IncertOrReplaceInventoryRecord()
		{
			System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
			st.Start();
			BalanceDataBase.InsertOrReplaceCache(_recordToAdd);
			st.Stop();
			Debug.LogWarning("AddInventoryRecord Stopwatch " + st.ElapsedTicks);
		}

		[ContextMenu("AddInventoryRecord")]
		private void AddInventoryRecord()
		{
			System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
			st.Start();
			// The record is copied so the inspector object is never stored or enlarged by the
			// merge. If a row with the same Id already exists, the counts are summed through
			// InventoryRecord's + operator.
			GameDataBase.AddRecord(_recordToAdd.Copy(), rec => rec.Id == _recordToAdd.Id, (record, record1) => record + record1);
			st.Stop();
			Debug.LogWarning("AddInventoryRecord Stopwatch " + st.ElapsedTicks);
		}

		/// <summary>
		/// Adds without checking slot or stack limits. The copy is merged by Id into the game
		/// database, then OnGetDrop is raised with the caller's original object. Both paths return
		/// null.
		/// </summary>
		public InventoryRecord AddInventoryRecordNoLimit(InventoryRecord recordToAdd)
		{
			if (recordToAdd == null)
			{
				Debug.Log("NULL Record: ");
				return null;
			}
			Debug.Log("AddInventoryRecord: " + recordToAdd.Id);
			var copy = recordToAdd.Copy();
			GameDataBase.AddRecord(copy, rec => rec.Id == copy.Id, (record, record1) => record + record1);
			OnGetDrop?.Invoke(new List<InventoryRecord> { recordToAdd });
			return null;
		}

		public int TotalInventorySlots()
		{
			// Counts occupied slots. Each row adds its Count minus its equipped count, clamped to
			// the range 0 to 1, so any row with at least one unequipped unit takes one slot. Count
			// 5 with 2 equipped adds 1; Count 2 with 2 equipped adds 0.
			return GameDataBase.GetCachedTableOrCreate<InventoryRecord>().Sum(x => (int)Mathf.Clamp01(x.Count - x._equipedCount));
		}
		public static event Action<InventoryRecord> OnRecordDelete;
		public void RemoveInventoryRecord(InventoryRecord recordToRemove)
		{
			// Listeners are told after the row is removed, so a grid rebuilt from the table misses it.
			GameDataBase.RemoveRecord(recordToRemove);
			OnRecordDelete?.Invoke(recordToRemove);
		}


		/// <summary>
		/// Raised with the records actually stored; OnLooseDrop receives the records rejected for
		/// lack of slots.
		/// </summary>
		public static event Action<List<InventoryRecord>> OnGetDrop;
		public static event Action<List<InventoryRecord>> OnLooseDrop;
		
		/// <summary>
		/// Only items with no row, or with a row at Count 0, need a new slot; items already held
		/// always merge. With a limit of 12 and 11 slots in use, two new items give 12 for the
		/// first and 13 for the second. The second is over the limit, so it is rejected and the
		/// count goes back to 12.
		/// </summary>
		public List<InventoryRecord> AddInventoryRecords(List<InventoryRecord> recordToAdd)
		{
			List<InventoryRecord> destroyList = new List<InventoryRecord>();
			var currentSlots = TotalInventorySlots();
			var currentSlotsStart = currentSlots;
			
			foreach (var inventoryRecord in recordToAdd)
			{
				// The lookup runs against the table before any of this batch is stored, so two
				// incoming records that share a new Id each take a slot in this count.
				var record = GameDataBase.GetRecord<InventoryRecord>(rec => rec.Id == inventoryRecord.Id);
				var isExist = record != null && record.Count != 0;
				if (!isExist)
				{
					currentSlots++;
					if (currentSlots > INVENTORY_LIMIT)
					{
						destroyList.Add(inventoryRecord);
						currentSlots--;
					}
				}
			}

			// Shows the number of newly filled slots on the HUD inventory indicator, but only when
			// that number changed.
			if (currentSlotsStart != currentSlots)
			{
				Debug.Log("AddInventoryRecords (currentSlotsStart != currentSlots) " + currentSlotsStart + " " + currentSlots);
				GameUIManager.Instance.GetControllerRecursive<HudMenuUIContoller>().Inventory.Indicate((currentSlots - currentSlotsStart).ToString());
			}

			// This changes the caller's list. destroyList holds the same object references and
			// InventoryRecord keeps reference equality, so Contains removes exactly the rejected
			// entries.
			recordToAdd.RemoveAll(x => destroyList.Contains(x));
			// Accepted records are merged by Id into the cached table, and counts are summed where
			// a row already exists.
			GameDataBase.AddRecords(recordToAdd.ToArray(), (rec1, rec2) => rec1.Id == rec2.Id, (record, record1) => record + record1);
			if (recordToAdd.Count > 0) OnGetDrop?.Invoke(recordToAdd);
			if(destroyList.Count>0) OnLooseDrop?.Invoke(destroyList);

			// Returns the rejected records, the same list passed to OnLooseDrop.
			return destroyList;
		}

		/// <summary>
		/// Slot cap: 12 base slots, plus armour bonus slots, plus the Wallet's SLOT currency.
		/// Armour giving 4 slots and a SLOT balance of 2 make 18.
		/// </summary>
		public static int INVENTORY_LIMIT { get { return INVENTORY_LIMIT_BASE + InventoryBonusSlots + Wallet.GetCurrency("SLOT"); } }
        

		[ContextMenu("AddInventoryRecordLimitedContext")]
		public void AddInventoryRecordLimitedContext()
		{
			AddInventoryRecordLimited(_recordToAdd);
		}

		/// <summary>
		/// Works on a copy, so the caller's record is left unchanged. The stack is capped at
		/// SLOT_STACK_LIMIT and the returned copy carries the overflow in Count: an existing 900
		/// plus 250 stores 1000 and returns 150.
		/// </summary>
		public InventoryRecord AddInventoryRecordLimited(InventoryRecord recodToAdd)
		{
			recodToAdd = recodToAdd.Copy();
			var rec = GameDataBase.GetRecord<InventoryRecord>(rec1 => rec1.Id == recodToAdd.Id);
			int drop = 0;
			if (rec == null)
			{
				// New row: anything above 1000 is cut off. The stored object is a separate copy,
				// so later changes to the returned record don't reach the table.
				drop = recodToAdd.Count - SLOT_STACK_LIMIT;
				if (drop > 0) recodToAdd.Count = SLOT_STACK_LIMIT;
				GameDataBase.InsertOrReplaceCache(recodToAdd.Copy()); 
			}
			else
			{
				// Existing row: with 100 held and 200 added, drop is -700 and the row becomes 300.
				drop = rec.Count + recodToAdd.Count - SLOT_STACK_LIMIT;
				if (drop > 0) rec.Count = SLOT_STACK_LIMIT;
				else rec.Count += recodToAdd.Count;
				GameDataBase.InsertOrReplaceCache(rec);
			}

			// Drop is zero or negative when nothing overflowed, so a returned Count of 0 or below
			// means nothing was left over.
			recodToAdd.Count = drop;
			Debug.Log("Drop: " + recodToAdd.Count);
			return recodToAdd;
		}

		[ContextMenu("Write")]
		public static void Write()
		{
			// Writes the cached inventory and chest tables to the game database; this runs on
			// every save through OnSaveHandler.
			GameDataBase.Write(GameDataBase.GetCachedTableOrCreate<InventoryRecord>());
			GameDataBase.Write(GameDataBase.GetCachedTableOrCreate<ChestRecord>());
		}

		public void OnEnable()
		{
			SaveController.OnSave += OnSaveHandler;
			SaveController.OnSaveIdChange += OnChangeId;
			PlayerEquipManager.OnArmourEquiped += OnArmourEquipedHandler;
		}

		public void OnDestroy()
		{
			InventoryBonusSlots = 0;
			SaveController.OnSave -= OnSaveHandler;
			SaveController.OnSaveIdChange -= OnChangeId;
			PlayerEquipManager.OnArmourEquiped -= OnArmourEquipedHandler;
		}
		

		private void OnChangeId(int i)
		{
			// Closes the connection to the previous save's file and reopens it with a name rebuilt
			// from the current GlobalSaveId.
			GameDataBase.CloseConnection();
			GameDataBase.CreateConnection(DataBaseManager.gameDataBaseName);
		}

		private void OnArmourEquipedHandler(Armour armour, bool state)
		{
			// Adds the armour's bonus slots when it is equipped and subtracts them when it is
			// removed, so armour with 3 bonus slots raises INVENTORY_LIMIT by 3 while worn.
			InventoryBonusSlots += armour.BonusInventorySlots * (state ? 1 : -1);
		}

		private void OnSaveHandler(int saveID)
		{
			Write();
		}

		private void OnLoadHandler(int loadID)
		{

		}

		#region TEST!!!!
		[ContextMenu("Close Connection")]
		void Close()
		{
			System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
			st.Start();

			BalanceDataBase.CloseConnection();
			st.Stop();
			Debug.LogWarning(" Write Stopwatch " + st.ElapsedTicks);
			st.Reset();
		}

		[ContextMenu("Create Connection")]
		void Create()
		{
			System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
			st.Start();

			BalanceDataBase.CreateConnection(null);
			st.Stop();
			Debug.LogWarning(" Write Stopwatch " + st.ElapsedTicks);
			st.Reset();
		}

		[ContextMenu("List Lost Sprites")]
		void LostSprites()
		{
			// IdToName filters on PropertyName, so one Id can span several rows; each name is
			// therefore added to the list only once before logging.
			var UDData = BalanceDataBase.GetCachedTableOrCreate<UltimateData>();
            List<string> names = new List<string>();
            foreach (var ud in UDData)
            {
                // An icon counts as missing when ToSprite finds no sprite for the item's name.
                if(ToSprite(ud.Id)==null)
                {
                    string name = DataBaseManager.IdToName(ud.Id);
                    if(!names.Contains(name)) names.Add(name);
                    
                }
            }
            string text = "";
            foreach(var n in names)
            {
                text += n + "\n";
            }
            Debug.Log(text);
        }
		#endregion

		#region Data Operating
		[ContextMenu("Check Craft Results")]
		void CheckCraftResults()
		{
			// Keeps only the recipes whose ResultId matches an existing item Id and writes that
			// filtered set back to the balance database.
			var craftRecipes = BalanceDataBase.GetRecords<CraftPivot, CraftPivot>(x => x.RecepieId != 0);
			var items = BalanceDataBase.GetRecords<UltimateData, BaseItem>(x => x.Id != 0);
			craftRecipes = craftRecipes.Where(
				x => items.Any(item => item.Id == x.ResultId))
					.ToArray();

			BalanceDataBase.Write(craftRecipes.ToList());
			Debug.Log("CheckCraftResults");
		}
		#endregion

		public static string IdToName(int id)
		{
			// Item properties are stored one per row, and the name is the row whose PropertyName
			// is "Name". If that row is absent, this logs an error and returns null.
			var param = BalanceDataBase.GetRecord<UltimateData>(data => data.Id == id && data.PropertyName == "Name");
			if (param == null)
			{
				Debug.LogError(id + " Name Not found");
				return null;
			}
			return param.Value;
		}

		public static int NameToId(string name)
		{
			// Only the text before the first space is matched, so "Stone Axe" looks up "Stone".
			// The match is against Value in any property row, and -1 means no row was found.
			name = name.Split(' ')[0];
			var rec = BalanceDataBase.GetRecord<UltimateData>(data => data.Value == name);

			if (rec == null)
			{
				Debug.LogWarning("[DataBaseManager] Cant Find Name : " + name);
				return -1;
			}
			return rec.Id;
		}

		public static ItemTypes IdToType(int id)
		{
			// The type sits in the millions digits, offset by 10: 13000001 / 1000000 is 13 in
			// integer division, and subtracting 10 gives 3.
			return (ItemTypes)(id / 1000000 - 10);
		}

		public static int IdToTypeId(int id)
		{
			return id / 1000000 - 10;
		}

		/// <summary>
		/// Icon cache filled by ToSprite; entries are only ever added.
		/// </summary>
		private static List<Sprite> _items = new List<Sprite>(128);
		
		/// <summary>
		/// Quality prefixes are stripped from item names before icon lookup; the tirs words become
		/// a folder in GetResourcesPath.
		/// </summary>
		public static string[] quality = new string[2] { "Makeshift", "Skilful" };
		public static string[] tirs = new string[3] { "Cane", "Wooden", "Stone" };
		private static List<Sprite> ItemsSprites
		{
			get
			{
				return _items;
			}
		}

		public static Sprite ToSprite(string name)
		{
			// The first quality prefix found at the start of the name is removed, so "SkilfulAxe"
			// looks up "Axe". The prefix match is case-sensitive.
			if (string.IsNullOrEmpty(name)) return null;
			foreach(var q in DataBaseManager.quality)
			{
				if(name.StartsWith(q))
				{
					name = name.Substring(q.Length);
					break;
				}
			}
			// The cache lookup ignores case and takes the most recent match. On a miss, the icon
			// is loaded from Resources under Icons and appended to the cache. Null entries are
			// skipped, so an icon that failed to load is loaded again on the next call.
			var item = ItemsSprites.LastOrDefault(x => x != null && string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase));

			if (item == null) {
				item = Resources.Load<Sprite>(ICONS_FOLDER + Path.DirectorySeparatorChar + name);
				ItemsSprites.Add(item);
			}
			return item;
		}

		public static Sprite ToSprite(int id)
		{
			// Goes through IdToName, so an unknown id logs an error and returns null.
			return ToSprite(IdToName(id));
		}

		public static string GetResourcesPath(string objectName)
		{
			string name = null;
			string quality = null;
			// A tier word found anywhere in the name becomes a folder, so "WoodenAxe" gives
			// "Wooden/WoodenAxe". With no tier word, the name is returned as it is.
			foreach (var q in DataBaseManager.tirs)
			{
				if (objectName.Contains(q))
				{
					quality = q + "/";
					name = objectName.Substring(q.Length);
					break;
				}
			}
			if(string.IsNullOrEmpty(name)) name = objectName;

			return quality + objectName;
		}
		
		public static string ClearName(string objectName)
		{
			if(string.IsNullOrEmpty(objectName)) return objectName;
			// Removes as many leading characters as the first quality word contained in the name,
			// so "MakeshiftKnife" becomes "Knife". Null or empty input is returned unchanged.
			foreach (var q in DataBaseManager.quality)
			{
				if (objectName.Contains(q))
				{
					objectName = objectName.Substring(q.Length);
					break;
				}
			}

			return objectName;
		}
	}
}
