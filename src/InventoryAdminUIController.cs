/*
 * Debug tool that adds an inventory record from two input fields. It looks up the id by name and
 * skips the add when the lookup returns -1.
 */
using UnityEngine;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using UnityEngine.UI;
public class InventoryAdminUIController : MonoBehaviour
{
    public InputField Name;
    public InputField Count;
    public void Add()
    {
        int Id = DataBaseManager.NameToId(Name.text);
        if (Id == -1)
        {
            return;
        }
        // int.Parse throws on empty, non-numeric or out-of-range text, so no record is added in
        // that case.
        int count = int.Parse(Count.text);
        Singleton<DataBaseManager>.Instance.AddInventoryRecordNoLimit(new InventoryRecord()
        {
            Id = Id,
            Name = Name.text,
            Count = count
        });
    }
}
