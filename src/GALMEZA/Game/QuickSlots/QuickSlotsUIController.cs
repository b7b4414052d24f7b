/*
 * Renders one row of quick slots from pooled prefab instances under _rootTransform, one per entry
 * of the manager's array, and keeps them in _slots by index. Whether OpenPanelButton is assigned
 * selects what a tap on a filled slot does. With the button, the tap passes the slot to the
 * context menu's SetActive; without it, the tap removes that index through QuickSlotsManager.
 * Panel methods swap visibility between the panel and its open button, and log an error instead
 * when the button is unassigned.
 */
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.QuickSlots
{
    public class QuickSlotsUIController : MonoBehaviour
    {
        [SerializeField]
        SimpleUISlot _quickSlotPrefab;

        [Space(10)]
        [SerializeField] GameObject OpenPanelButton;
        [SerializeField] GameObject Panel;
        [SerializeField] Transform _rootTransform;
        [SerializeField] SimpleUISlot[] _slots;

        bool _panelIsEmpty = true;

        /// <summary>
        /// _slots is replaced on every call and matches records by index. Null records produce
        /// cleared slots, and filled ones show the record's Count and its sprite. Each instance's
        /// rotation is reset to identity after spawning.
        /// </summary>
        public void SpawnAll(InventoryRecord[] records)
        {
            Debug.Log("[QS UIContoller] SpawnAll " + records.Length);
            _slots = new SimpleUISlot[records.Length];
            for (int i = 0; i < records.Length; i++)
            {
                var go = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_quickSlotPrefab.gameObject, _rootTransform,
                    Vector3.one);
                var slot = go.GetComponent<SimpleUISlot>();
                slot.transform.rotation = Quaternion.identity;
                _slots[i] = slot;
                if (records[i] != null)
                {
                    var allocSlot = _slots[i];
                    slot.Init(records[i].Count.ToString(), DataBaseManager.ToSprite(records[i].Id), Color.white);
                    if (OpenPanelButton)
                    {
                        slot.SetCallback(
                            (obj) => { Singleton<ContextMenuUIController>.Instance.SetActive(allocSlot); },
                            records[i]);
                    }
                    else
                    {
                        // A C# for loop shares one i across iterations, so without this copy every
                        // callback would see the final i, which equals records.Length.
                        var indexAlloc = i;
                        slot.SetCallback(
                            (obj) =>
                            {
                                AutoSingletonMonoBehaviour<QuickSlotsManager>.Instance.RemoveQuickSlot(indexAlloc);
                            }, records[i]);
                    }
                }
                else
                {
                    slot.Clear();
                }
            }
        }

        /// <summary>
        /// _slots is not cleared here and still holds the old instances until the next SpawnAll
        /// replaces it.
        /// </summary>
        public void DespawnAll()
        {
            AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(_rootTransform);
        }

        /// <summary>
        /// index must be within _slots. The context-menu callback reads _slots[index] when tapped,
        /// so it uses whatever slot is at that index at that moment.
        /// </summary>
        public void SetRecord(int index, InventoryRecord record)
        {
            _slots[index].Init(record.Count.ToString(), DataBaseManager.ToSprite(record.Id), Color.white);
            if (OpenPanelButton)
            {
                _slots[index].SetCallback(
                    (obj) => { Singleton<ContextMenuUIController>.Instance.SetActive(_slots[index]); }, record);
            }
            else
            {
                _slots[index].SetCallback(
                    (obj) =>
                    {
                        AutoSingletonMonoBehaviour<QuickSlotsManager>.Instance.RemoveQuickSlot(index);
                    }, record);
            }
        }

        /// <summary>
        /// Array.Find returns the first slot whose click data is this record, so only that one is
        /// cleared. When none matches it returns null and nothing happens.
        /// </summary>
        public void RemoveSlot(InventoryRecord slot)
        {
            var utilSlot = Array.Find(_slots, x => x.OnClickData == slot);
            if (utilSlot)
            {
                utilSlot.Clear();
            }
        }

        /// <summary>
        /// position must be within _slots; otherwise the array access throws.
        /// </summary>
        public void RemoveSlot(int position)
        {
            var utilSlot = _slots[position];
            if (utilSlot)
            {
                utilSlot.Clear();
            }
        }

        public void UpdateFastUsagePanel(GameObject go)
        {
        }


        public bool CheckEmptyPanel()
        {
            return true;
        }

        /// <summary>
        /// The panel always starts closed, with only the open button showing.
        /// </summary>
        public void Start()
        {
            Close();
        }

        public void Close()
        {
            if (OpenPanelButton == null)
            {
                Debug.LogError("[QuickSlotsUIController] Cant Close Panel. OpenPanelButton == Null");
                return;
            }
            Panel.SetActive(false);
            OpenPanelButton.SetActive(true);
        }

        public void Open()
        {
            if (OpenPanelButton == null)
            {
                Debug.LogError("[QuickSlotsUIController] Cant Open Panel. Null ref");
                return;
            }
            Panel.SetActive(true);
            OpenPanelButton.SetActive(false);
        }

        /// <summary>
        /// true shows the panel and hides the open button; false does the reverse.
        /// </summary>
        public void SetActivePanel(bool state)
        {
            if (OpenPanelButton == null)
            {
                Debug.LogError("Setup panel first. Null ref");
                return;
            }
            Panel.SetActive(state);
            OpenPanelButton.SetActive(!state);
        }

    }
}
