/*
 * Shows item gain and loss messages as pooled UI slots under a root transform. While enabled it
 * listens to DataBaseManager's drop events, sending gains to AddLog and losses to AddLogLoosed.
 * Record-based entries show name, count and sprite and go back to the pool after two seconds. Lost
 * items get a red-grey tint and a suffix.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class ItemsLogManager : Singleton<ItemsLogManager>
{
    public static ItemsLogManager instance;

    public GameObject prefab;

    public Transform root;

    private void OnEnable()
    {
        DataBaseManager.OnGetDrop += AddLog;
        DataBaseManager.OnLooseDrop += AddLogLoosed;
    }

    private void OnDisable()
    {
        DataBaseManager.OnGetDrop -= AddLog;
        DataBaseManager.OnLooseDrop -= AddLogLoosed;
    }

    public void AddLog(int id, int count, string additive = "")
    {
        var item = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(prefab);
        // Falls back to this object when no root is set.
        item.transform.SetParent(root ? root : transform);
        item.transform.localScale = Vector3.one;
        // Shows the raw id plus suffix with no sprite, and unlike the record-based entries, it is
        // not scheduled for despawn here.
        item.GetComponent<SimpleUISlot>().Init(id.ToString() + additive, null, new Color());
    }

    public void AddLog(List<InventoryRecord> list)
    {
        foreach (var inventoryRecord in list)
        {
            AddLog(inventoryRecord);
        }
    }

    public void AddLog(InventoryRecord rec)
    {
        var results = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(prefab, root, Vector3.one);
        SimpleUISlot SimpleUISlot = results.GetComponent<SimpleUISlot>();
        // Cleared before Init because the slot may come back from the pool still showing an
        // earlier entry.
        SimpleUISlot.Clear();
        SimpleUISlot.Init(rec.Name + " x" + rec.Count, DataBaseManager.ToSprite(rec.Id), Color.white);
        // Goes back to the pool after 2 seconds, which is how long the line stays visible.
        AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(results, 2f);
    }

    public void AddLogLoosed(List<InventoryRecord> list)
    {
        foreach (var inventoryRecord in list)
        {
            AddLogLoosed(inventoryRecord);
        }
    }

    public void AddLogLoosed(List<InventoryRecord> list, string additive = " dropped.")
    {
        foreach (var inventoryRecord in list)
        {
            AddLogLoosed(inventoryRecord, additive);
        }
    }

    public void AddLogLoosed(InventoryRecord inventoryRecord, string additive = " dropped.")
    {
        var item = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(prefab, root, Vector3.one);
        SimpleUISlot SimpleUISlot = item.GetComponent<SimpleUISlot>();
        SimpleUISlot.Clear();
        string itemText = inventoryRecord.Name;
        // A count of zero or less omits the multiplier; name "Rope" with count 3 reads "Rope x3
        // dropped.", with count 0 just "Rope dropped.".
        if (inventoryRecord.Count > 0)
        {
            itemText += " x" + inventoryRecord.Count;
        }

        itemText += additive;

        // Adding the colors gives (1.5, 0.5, 0.5, 2) per channel, a reddish tint used for both the
        // slot and its text.
        SimpleUISlot.Init(itemText, DataBaseManager.ToSprite(inventoryRecord.Id), Color.red + Color.grey);
        SimpleUISlot.SetTextColor(Color.red + Color.grey);
        AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(item, 2f);
    }
}
