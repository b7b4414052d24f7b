/*
 * Shows a one-button context menu for an inventory item and sends the press to an action chosen by
 * the item's type. SetActive attaches the menu to a clicked slot, and SpawnActionSlots fills a
 * root that the caller supplies. Both store the item in the static _activeInventoryRecord and
 * raise OnChooseItemHandler. Both then spawn a pooled button whose label comes from
 * ActionNameDictionary and whose callback runs the matching ActionDictionary entry. Most actions
 * only raise static events for other systems to handle. A press always ends with OnUseFinished
 * followed by DisableAndClear.
 */
using DG.Tweening;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Shop;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ContextMenuUIController : Singleton<ContextMenuUIController>
{
	[SerializeField] private GameObject _buttonPrefab;
	[SerializeField] private Transform _root;
	/// <summary>
	/// These behaviours are turned on while the menu is shown and turned off by DisableAndClear.
	/// </summary>
	[SerializeField] private Behaviour[] _disableComponents;

	/// <summary>
	/// Added to the local position after the menu is reparented under the slot, so the default
	/// shows the menu 75 units above the slot's pivot.
	/// </summary>
	public Vector3 SpawnOffset = new Vector3(0, 75, 0);
	
	public static event Action<InventoryRecord> OnChooseItemHandler;
	public static event Action<InventoryRecord> OnEat;
	public static event Action<InventoryRecord> OnCallEquip;
	public static event Action<InventoryRecord> OnTakeSupply;
	public static event Action<InventoryRecord> OnBuild;
	public static event Action<InventoryRecord> OnThrow;
	
	/// <summary>
	/// Static, so every caller shares one selection through ActiveInventoryRecord; null means no
	/// menu is open.
	/// </summary>
	private static InventoryRecord _activeInventoryRecord;

	/// <summary>
	/// A type without an entry here gets no button. The callers run an entry only while the
	/// record's Count is above 0.
	/// </summary>
	private Dictionary<ItemTypes, Action<InventoryRecord>> ActionDictionary = new Dictionary<ItemTypes, Action<InventoryRecord>>()
	{
		{
			ItemTypes.Armour,
			(id) =>
			{
				Debug.Log("Use Armour " + id.Id);
				OnCallEquip?.Invoke(id);
			}
		},
		{
			ItemTypes.Destroy,
			(id) => { }
		},
		{
			ItemTypes.Weapon,
			(id) =>
			{
				OnCallEquip?.Invoke(id);
				Debug.Log("Use Weapon " + id.Id);
			}
		},
		{
			ItemTypes.Consumable,
			(id) =>
			{
				OnEat?.Invoke(id);
				Debug.Log("Use Consumable " + id.Id);
			}
		},
		{
			ItemTypes.Constructions,
			(id) =>
			{
				OnBuild?.Invoke(id);
				GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
				Debug.Log("Use Constructions " + id.Id);
			}
		},
		{
			ItemTypes.Supply,
			(id) =>
			{
				OnTakeSupply?.Invoke(id);
				Debug.Log("Use Supply " + id.Id);
			}
		},
		{
			ItemTypes.Chest,
			(id) =>
			{
				GALMEZA.Game.Packs.OpenPackUIController.Instance.Initialize(id);
				Debug.Log("Use Chest " + id.Id);
			}
		},
		{
			ItemTypes.Crystals,
			(id) =>
			{
				// Takes one crystal from the record's count before opening the shop. A count of 0
				// or less changes nothing and opens no shop.
				if (id.Count <= 0)
					return;
				
				id.Count--;

				ShopManager.Activate(new ShopBalance()
				{
					Chance = 1f, ItemCount = 300, ShopKey = "ADS_CRYSTAL"
				});
				Debug.Log("Use Crystels " + id.Id);
			}
		},
	};
	
	/// <summary>
	/// The button code looks up a label here after checking only ActionDictionary, so every type in
	/// that map needs a label here too.
	/// </summary>
	public Dictionary<ItemTypes, string> ActionNameDictionary = new Dictionary<ItemTypes, string>()
	{
		{ItemTypes.Destroy, "Destroy"},
		{ItemTypes.Armour, "Equip Armour"},
		{ItemTypes.Weapon, "Equip Weapon"},
		{ItemTypes.Consumable, "Eat / Drink"},
		{ItemTypes.Constructions, "Build"},
		{ItemTypes.Supply, "Take"},
		{ItemTypes.Chest, "Open"},
		{ItemTypes.Crystals, "Crash"},
	};

	/// <summary>
	/// The menu starts hidden: the pool is emptied, there is no selection, and the behaviours are
	/// off.
	/// </summary>
	private void Awake()
	{
		DisableAndClear();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	public static InventoryRecord ActiveInventoryRecord
	{
		get { return _activeInventoryRecord; }
		set { _activeInventoryRecord = value; }
	}

	public void SetActive(SimpleUISlot slot)
	{
		if (slot == null)
		{
			DisableAndClear();
			return;
		}
		
		var inventoryRecord = slot.OnClickData as InventoryRecord;

		if (inventoryRecord == null)
		{
			DisableAndClear();
			Debug.LogError("Not Inventory Record;");
			return;
		}

		// Items are compared by Id, so clicking the item that is already selected closes the menu
		// instead of rebuilding it.
		if (_activeInventoryRecord != null && inventoryRecord.Id == _activeInventoryRecord.Id)
		{
			DisableAndClear();
			
			return;
		}

		_activeInventoryRecord = inventoryRecord;
		OnChooseItemHandler?.Invoke(inventoryRecord);
		
		Debug.Log("ContextMenu SetActive " + inventoryRecord.Id);
		
		var type = (ItemTypes) inventoryRecord.Id.ToItemType();

		// Removes the previous item's button before the new one is spawned, so at most one button
		// is shown under _root.
		SmartPool.Instance.DespawnAll(_root);
		
		if(ActionDictionary.ContainsKey(type))
		{
			var buttonInstance = SmartPool.Instance.Spawn(
				_buttonPrefab, 
				_root, Vector3.one);
			var button = buttonInstance.GetComponent<SimpleUISlot>();

			button.Clear();
			button.Init(ActionNameDictionary[type]);
			button.SetCallback((obj) =>
			{
				// Count is checked when the button is pressed. An empty stack skips the action but
				// still raises OnUseFinished and closes the menu.
				if(inventoryRecord.Count > 0)
					ActionDictionary[type](inventoryRecord);
				
				OnUseFinished?.Invoke(inventoryRecord);
				
				DisableAndClear();
			}, inventoryRecord);
		}
		else
		{
			Debug.LogError(type + " Action Not Found!");
			DisableAndClear();
			return;
		}

		// Parents the menu to the slot so that it follows the slot. DisableAndClear detaches it
		// again.
		transform.SetParent(slot.transform);
		transform.localPosition = Vector3.zero + SpawnOffset;
		transform.localScale = Vector3.one;

		SetActiveBehaviours(true);
	}

	/// <summary>
	/// A second call with the same record object (compared by reference, not by Id) runs that
	/// item's action at once instead of showing a button again.
	/// </summary>
	public void SpawnActionSlots(InventoryRecord inventoryRecord, Transform root)
	{
		if(inventoryRecord == null)
		{
			DisableAndClear(root);
			Debug.LogError("Not Inventory Record;");
			return;
		}

		var type = (ItemTypes) inventoryRecord.Id.ToItemType();
		
		if (_activeInventoryRecord == inventoryRecord)
		{
			if(inventoryRecord.Count > 0)
				ActionDictionary[type](inventoryRecord);
				
			OnUseFinished?.Invoke(inventoryRecord);
			
			DisableAndClear(root);
			return;
		}

		// DisableAndClear resets _activeInventoryRecord to null, so it has to run before the new
		// record is stored.
		DisableAndClear(root);
		
		_activeInventoryRecord = inventoryRecord;
		OnChooseItemHandler?.Invoke(inventoryRecord);

		SmartPool.Instance.DespawnAll(root);
		
		CreateButton(inventoryRecord, type, root);
	}

	/// <summary>
	/// An unmapped type only clears root and logs nothing, unlike SetActive.
	/// </summary>
	public void CreateButton(InventoryRecord inventoryRecord, ItemTypes type, Transform root)
	{
		if(ActionDictionary.ContainsKey(type))
		{
			var buttonInstance = SmartPool.Instance.Spawn(
				_buttonPrefab, 
				root, Vector3.one);
			var button = buttonInstance.GetComponent<SimpleUISlot>();

			button.Clear();
			button.Init(ActionNameDictionary[type]);
			button.SetCallback((obj) =>
			{
				if(inventoryRecord.Count > 0)
					ActionDictionary[type](inventoryRecord);
				
				OnUseFinished?.Invoke(inventoryRecord);
				
				DisableAndClear(root);
			}, inventoryRecord);
		}
		else
		{
			DisableAndClear(root);
		}
	}

	public static event Action<InventoryRecord> OnUseFinished;

	private void SetActiveBehaviours(bool state)
	{
		foreach (var disableComponent in _disableComponents)
		{
			disableComponent.enabled = state;
		}
	}

	/// <summary>
	/// Leaving root null clears the menu's own _root. Passing the root given to SpawnActionSlots
	/// clears that one instead.
	/// </summary>
	public void DisableAndClear(Transform root = null)
	{
		if (root == null)
			root = _root;
		
		SmartPool.Instance.DespawnAll(root);
		
		_activeInventoryRecord = null;
		// Detaches the menu from the slot that SetActive parented it to.
		transform.SetParent(null);
		SetActiveBehaviours(false);
	}
}
