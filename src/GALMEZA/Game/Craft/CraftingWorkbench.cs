/*
 * Defines per-workbench balance rows and the interactable crafting station. In Awake, a
 * GameWorkbench fills its balances from the balance-database rows whose Name matches its
 * SourceName, and in Start it loads its saved craft into WorkbenchData. Using the station raises
 * OnSetActive, which CraftManager handles by making it the active workbench; from then on
 * CraftManager reads and writes WorkbenchData directly and saves it under SAVE_PATH.
 */
using System;
using System.Linq;
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Enums;

namespace GALMEZA.Game.Craft
{
	/// <summary>
	/// База данных для рабочей скамьи
	/// </summary>
	[Serializable]
	public class CraftWorkbenchBalance
	{
		[SerializeField]
		private int _level;	// Уровень

		[SerializeField]
		private float _timeDiscard;	// Скидка времени крафта

		[SerializeField]
		private Enums.Workbench _type;	// Тип верстака

		public CraftWorkbenchBalance(){}

		public CraftWorkbenchBalance(int level, Enums.Workbench wbType)
		{
			_level = level;
			_type = wbType;
		}

		#region Propertys
		public string Name {get; set;}
        

		public int Level
		{
			get { return _level; }
			set { _level = value; }
		}

		public float TimeDiscard
		{
			get{ return _timeDiscard; }
			set { _timeDiscard = value; }
		}

		/// <summary>
		/// Тип верстака
		/// </summary>
		/// <value>The type of the building.</value>
		public Enums.Workbench WorkbenchType
		{
			get { return _type; }
			set { _type = value; }
		}
		#endregion
	}

    public class GameWorkbench : InteractableBase
    {
        /// <summary>
        /// Filled by Init; empty when no balance row is named after SourceName.
        /// </summary>
        [SerializeField]
        CraftWorkbenchBalance[] _wbBalances;
		/// <summary>
		/// Название "Парсится" из GameObject.name (без учета пробелов)
		/// </summary>
		public string _sourceName;

		/// <summary>
		/// Raised by Use with the station that was used.
		/// </summary>
		public static event Action<GameWorkbench> OnSetActive;

        /// <summary>
        /// Данные, которыми оперирует менеджер крафта. Сохраняются значением. (_craftingData)
        /// </summary>
        public CraftingData WorkbenchData;

		public InstanceSave _instanceSave;

        public CraftWorkbenchBalance[] WbBalances
        {
            get { return _wbBalances; }
        }

        public override float InteractTime
        {
            get { return .1f; }
        }

        public override bool IsActive { get { return true; } }

        public override IconPath IconName
        {
            get { return IconPath.WorkbenchIcon; }
        }

        public override string MenuName
        {
            get { return "Use"; }
        }

		public string SourceName
		{
			get 
			{
				// A non-empty value set in the inspector is kept as it is; otherwise the parsed
				// name is cached on first read.
				if(string.IsNullOrEmpty(_sourceName))
				{
					// The part of the name before a space, then before '(', so "Bench (1)" and
					// "Bench(Clone)" both yield "Bench".
					_sourceName = gameObject.name.Split(' ')[0];
					_sourceName = _sourceName.Split('(')[0];
				}
				return _sourceName;
			}
		}

		#region INIT

		[ContextMenu("Initialize")]
		void Init()
		{
			_wbBalances = DataBaseManager.BalanceDataBase
				.GetTable<CraftWorkbenchBalance, CraftWorkbenchBalance>()
				.Where(x => x.Name == SourceName).ToArray();
		}

		void Awake()
		{
			Init();
			if (IsActive)
			{
                GALMEZA.Patterns.Base.SetLayerRecursive(gameObject, 29);
			}
		}

		void Start ()
        {
            OnSetHandler();
        }

        #endregion

        public override void Use()
        {
            if (OnSetActive != null)
            {
                OnSetActive(this);
            }
        }

        [ContextMenu("Load")]
        public void OnSetHandler()
        {
            // Replaces any in-memory craft with the saved one, or with null when nothing is saved
            // under this station's key.
            WorkbenchData = CraftManager.Instance.LoadData(SAVE_PATH);
        }

        public string SAVE_PATH
        {
            // Matches the key CraftManager builds for this station when it starts, cancels or
            // takes a craft.
            get { return CraftManager.SAVE_DATA_KEY + InstanceSave.HandlerId; }
        }

        /// <summary>
        /// InstanceSaver, кешируем каждый раз.
        /// </summary>
		public InstanceSave InstanceSave{
			get{ 
				// Uses the cached component, then one already on the object, and adds a new one
				// only if neither exists, so the getter never returns null.
				if(_instanceSave == null)
				{
					_instanceSave = GetComponent<InstanceSave>();
				}
				if (_instanceSave == null) {
					_instanceSave = gameObject.AddComponent<InstanceSave>();
				}
				return _instanceSave;
			}
		}
    }
}
