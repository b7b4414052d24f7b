/*
 * Lists buildable recipes as spawned UI slots. Each slot shows the result's icon and name, with
 * one child slot per required resource giving owned and needed counts. Init spawns a slot for each
 * recipe that CraftManager returns. Clicking a slot checks that recipe's resources: if they
 * suffice, it hides the build menu and passes the recipe to BuildController, and otherwise it
 * shows a tip. Close empties each slot's resource list and then the slot list itself.
 */
using GALMEZA.Game.Build;
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildRecepiesUIController : UIController
{
    public SimpleUISlot		  _slot;
    public SpawnerUIModule	  Spawner;

    public void Init()
    {
        List<CraftPivot> avalibleRecepies = CraftManager.Instance.GetAvalibleRecepies(6);
        foreach(var pivot in avalibleRecepies)
        {
            Spawn(pivot);
        }
    }

    /// <summary>
    /// The recipe's resource records are fetched again on each click rather than kept from Spawn,
    /// and the menu is hidden before building starts.
    /// </summary>
    void CallBuild(CraftPivot pivot)
    {
        var resources = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec => rec.RecepieId == pivot.RecepieId);
        Debug.Log("BuildResources");
        if(CraftManager.HasEnoughResources(resources))
        {
            GameUIManager.Instance.GetControllerRecursive<BuildMenuUIController>().SetActive(false);
            BuildController.Instance.BuildResources(pivot);
        }
        else
        {
            AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Not enought resources!");
        }
    }
    void Spawn(CraftPivot pivot)
    {
        var resources = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec => rec.RecepieId == pivot.RecepieId);

        var slot = Spawner.Spawn();
        slot.SetIcon(DataBaseManager.ToSprite(pivot.ResultId));
        slot.SetText(Localization.GetItemName(DataBaseManager.IdToName(pivot.ResultId)).InsertSymbol(' '));
        slot.SetCallback(obj =>
        {
            CallBuild((CraftPivot)obj);
        },pivot);
        var resourcesSpawner = slot.GetModule<SpawnerUIModule>();
        foreach(var resource in resources)
        {
            var res = resourcesSpawner.Spawn();
            res.SetIcon(DataBaseManager.ToSprite(resource.ResourceId));
            var rec = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Id == resource.ResourceId);
            // A missing inventory record counts as zero, so owning none of an item that needs 3
            // shows "0/3".
            string text = $"{(rec?.Count ?? 0)}/{resource.ResourceCount}";
            res.SetText(text);
            // The icon and text turn red when the item is missing or the owned count is below the
            // needed one; equal counts such as 3/3 stay white.
            res.SetIconColor((rec is null || rec.Count < resource.ResourceCount) ? (Color.red + Color.grey) : Color.white);
            res.SetTextColor((rec is null || rec.Count < resource.ResourceCount) ? (Color.red + Color.grey) : Color.white);
        }
    }

    /// <summary>
    /// Each slot's child resource entries are cleared before the top-level slots themselves.
    /// </summary>
    public void Close()
    {
        foreach(var go in Spawner._spawned)
        {
            go.GetComponent<SpawnerUIModule>().Clear();
        }
        Spawner.Clear();
    }
}
