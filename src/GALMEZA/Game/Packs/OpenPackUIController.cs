/*
 * Runs a pack-opening reel: an inventory record names a pack, whose reward table is parsed from
 * JSON and laid out as a row of pooled slots under root. StartOpen launches the Slide coroutine,
 * which picks the reward with PickRandom before any motion, scrolls the row left through a set
 * number of wraps, then eases a matching slot onto targetDot and grants one of that item.
 * ActiveRecord and ActiveBalances are set by Initialize and read by the coroutine, so Initialize
 * must run before StartOpen. _slide doubles as the busy flag that blocks a second spin and
 * ClosePanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Patterns.UnityUtils;
using GALMEZA.Portable.Ads;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable;
using UnityEngine;
using UnityEngine.SceneManagement;
using GALMEZA.Analitytics;
using GALMEZA.Game.Bank.UI;
using GALMEZA.Game.Loader.Bundle;
using GALMEZA.Game.Quests.Tree.Controllers;
using GALMEZA.Game.Tutorials;
using GALMEZA.Game.UI;
using GALMEZA.Patterns.Command;
using UnityEngine.UI;

namespace GALMEZA.Game.Packs
{
    public class OpenPackUIController : SingletonMonoBehaviour<OpenPackUIController>
    {
        public Text             name;
        public Image            icon;
        public ScrollRect       ScrollRect;
        public RectTransform    root;

        public Transform        targetDot;
        public GameObject       simpleUiSlot;
        public GameObject       panel;
        public Pack             ActiveBalances;

        public Animation        anim;
        public Text             text;
        public GameObject       takeButton;

        public InventoryRecord  ActiveRecord;

        public Text             CountText;

        /// <summary>
        /// Reel slots in spawn order; each holds a reward pair from ActiveBalances as its click
        /// data, so the same pair object appears in several slots.
        /// </summary>
        public List<SimpleUISlot> _uiSlots = new List<SimpleUISlot>();
        /// <summary>
        /// Margin in local units past the row's left half-width at which the reel wraps, and the
        /// local x it wraps back to during the spinning phase.
        /// </summary>
        private float slotOffset = 280f;
        private IEnumerator _slide;

        /// <summary>
        /// Number of wraps the spinning phase completes before it starts homing on the chosen slot.
        /// </summary>
        private int _slideTimes = 5;
        /// <summary>
        /// Scroll step per frame; StartOpen adds 3 to it per press and Slide resets it to MinValue
        /// when the spin ends.
        /// </summary>
        private RangedFloatValue _slideSpeed = new RangedFloatValue(5f, 25f, 5f);

        /// <summary>
        /// Stores the record whose Count is the number of packs left and shows that count, then
        /// looks up the pack balance whose Id matches the record's Id and lays out its reel.
        /// </summary>
        public void Initialize(InventoryRecord inventoryRecord)
        {
            ActiveRecord = inventoryRecord;
            SetCount(ActiveRecord.Count);

            Initialize(DataBaseManager.BalanceDataBase.GetRecord<Pack, UltimateData>(x => x.Id == inventoryRecord.Id));
        }

        /// <summary>
        /// Toggles the scroll rect, animation and text together; Slide turns them off while the
        /// reel moves and the next Initialize turns them back on.
        /// </summary>
        public void SetActive(bool state)
        {
            ScrollRect.enabled = state;
            anim.enabled = state;
            text.enabled = state;
        }

        private void Initialize(Pack pack)
        {
            SetActive(true);

            takeButton.SetActive(false);

            // The panel is shown only when the pack exists; on a missing pack the reel and
            // ActiveBalances are left as they were.
            panel.SetActive(pack != null);
            if (pack == null)
            {
                Debug.Log("Pack not found;");
                return;
            }

            Debug.Log(pack.JsonString);

            name.text = Patterns.Base.InsertSymbol(pack.Name, ' ');
            icon.sprite = DataBaseManager.ToSprite(pack.Id);

            // Returns the previous reel's slots to the pool before rebuilding, so slots don't pile
            // up across calls.
            AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(root);
            _uiSlots.Clear();

            ActiveBalances = pack;

            // Each pass adds two slots per reward and repeats until there are at least 10. For
            // example, 3 rewards give 6 slots after one pass and 12 after two, so a small table
            // still fills the reel.
            while (_uiSlots.Count < 10)
            {
                foreach (var balance in ActiveBalances.pairs.pairs)
                {
                    var spawned = AutoSingletonMonoBehaviour<SmartPool>.Instance
                        .Spawn(simpleUiSlot, root, Vector3.one);
                    var slot = spawned.GetComponent<SimpleUISlot>();
                    _uiSlots.Add(slot);
                    slot.Clear();
                    var itemName = DataBaseManager.IdToName(balance.itemId);
                    Debug.Log(itemName + balance.itemId);
                    slot.Init(string.Empty, DataBaseManager.ToSprite(itemName), Color.white);
                    // The pair itself is the click data; FindLocalPosition later matches slots
                    // against the picked pair by reference.
                    slot.SetCallback(null, balance);
                }

                foreach (var balance in ActiveBalances.pairs.pairs)
                {
                    var spawned = AutoSingletonMonoBehaviour<SmartPool>.Instance
                        .Spawn(simpleUiSlot, root, Vector3.one);
                    var slot = spawned.GetComponent<SimpleUISlot>();
                    _uiSlots.Add(slot);
                    slot.Clear();
                    var itemName = DataBaseManager.IdToName(balance.itemId);
                    slot.Init(string.Empty, DataBaseManager.ToSprite(itemName), Color.white);
                    slot.SetCallback(null, balance);
                }
            }
        }

        /// <summary>
        /// Each press speeds the reel up by 3; only the first press with packs left starts a spin,
        /// and later presses during a spin just speed it up.
        /// </summary>
        public void StartOpen()
        {
            _slideSpeed.CurrentValue += 3f;

            if (_slide == null)
            {
                if (ActiveRecord.Count <= 0)
                    return;

                _slide = Slide();
                StartCoroutine(_slide);
            }
        }

        private IEnumerator Slide()
        {
            // The reward is fixed here, before the reel moves; the animation only brings a slot
            // holding it into view.
            SetActive(false);
            var rnd = PickRandom();

            int counter = 0;

            // Spinning phase: move left by the current speed each frame; once the row's local x
            // passes its left half-width plus slotOffset, jump back to -slotOffset and count one
            // wrap.
            while (counter < _slideTimes)
            {
                root.position -= Vector3.right*_slideSpeed.CurrentValue;

                if (root.localPosition.x < -(root.rect.width/2f) - slotOffset)
                {
                    root.localPosition = Vector3.zero - Vector3.right*slotOffset;
                    counter++;
                }

                yield return null;
            }

            // Picks a copy of the chosen reward that sits to the right of the current position, so
            // the reel never scrolls backwards to reach it. If no copy qualifies the result is
            // null and the reel stops where it is.
            var target = FindLocalPosition(rnd, root.position.x);

            // Homing phase: the step is the remaining distance to targetDot divided by 25, capped
            // by the current speed, so the reel slows as it nears. For example, 300 units away
            // gives 12, cut to 5 at speed 5; at 50 units it is 2. It stops within 25 units.
            while (target != null && Math.Abs(target.position.x - targetDot.position.x) > 25)
            {
                root.position -= Vector3.right*Mathf.Clamp(Math.Abs(target.position.x - targetDot.position.x)/25f, 0f, _slideSpeed.CurrentValue);

                if (root.localPosition.x < -(root.rect.width/2f) - slotOffset)
                {
                    // A wrap in this phase resets the row to zero rather than to -slotOffset.
                    root.localPosition = Vector3.zero;
                    Debug.Log(root.localPosition);
                    counter++;
                }
                yield return null;
            }

            name.text = rnd.itemId.IdToName().InsertSymbol(' ');
            // Spends one pack and grants one unit of the reward to the inventory.
            ActiveRecord.Count--;
            SetCount(ActiveRecord.Count);

            Singleton<DataBaseManager>.Instance.AddInventoryRecordNoLimit(
                new InventoryRecord()
                {
                    Id = rnd.itemId,
                    Name = rnd.itemId.IdToName(),
                    Count = 1,
                });

            _slideSpeed.CurrentValue = _slideSpeed.MinValue;
            takeButton.SetActive(true);
            // Clearing _slide re-enables StartOpen and ClosePanel.
            _slide = null;

            yield return null;
        }

        public void SetCount(int count)
        {
            if (CountText)
            {
                CountText.text = "x" + count;
            }
        }

        [ContextMenu("DebugPosition")]
        public void DebugPosition()
        {
            Debug.Log(root.position);
        }
        /// <summary>
        /// Returns the first slot from index 2 onward whose data is the same pair object as pair
        /// and whose world x lies right of minX; the first two slots are never chosen.
        /// </summary>
        public Transform FindLocalPosition(PairIntFloatArray.PairIntFloat pair, float minX)
        {
            for (int i = 2; i < _uiSlots.Count; i++)
            {
                var slot = _uiSlots[i];

                var x = slot.OnClickData as PairIntFloatArray.PairIntFloat;
                if (x == pair)
                {
                    Debug.Log("Data found" + slot.transform.position.x + " " + minX + "  " + x.itemId);
                    if (slot.transform.position.x > minX)
                        return slot.transform;
                }
            }

            return null;
        }

        /// <summary>
        /// Weighted pick. Chances are normalised by their sum, so they need not add up to 1. For
        /// example, chances 1, 1 and 2 give 25%, 25% and 50%. It returns null for a missing pack.
        /// Rounding can leave the running total just below the roll, which returns the last reward.
        /// </summary>
        public PairIntFloatArray.PairIntFloat PickRandom()
        {
            if (ActiveBalances == null)
                return null;

            float sum = ActiveBalances.pairs.pairs.Sum(x => x.chance);
            float delta = 1f / sum;

            float val = UnityEngine.Random.value;
            float acc = 0;

            foreach (var balance in ActiveBalances.pairs.pairs)
            {
                // For example, chances 1, 1 and 2 with a roll of 0.6 accumulate 0.25, 0.5 and 1.0,
                // returning the third.
                acc += (balance.chance * delta);
                if (acc >= val)
                {
                    return balance;
                }
            }

            return ActiveBalances.pairs.pairs.LastOrDefault();
        }

        public void ClosePanel()
        {
            // The panel can't close mid-spin.
            if (_slide != null)
                return;

            panel.SetActive(false);
        }

        /// <summary>
        /// Pack balance record; its reward table is parsed from JsonString on first access and
        /// cached afterwards, so later changes to JsonString are not seen.
        /// </summary>
        public class Pack
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string JsonString { get; set; }
            private PairIntFloatArray _pairs;

            public PairIntFloatArray pairs
            {
                get
                {
                    if (_pairs == null)
                        _pairs = JsonUtility.FromJson<PairIntFloatArray>(JsonString);

                    return _pairs;
                }
            }
        }

        /// <summary>
        /// JsonUtility can't parse a bare top-level array, so the reward list sits in a field of
        /// this wrapper.
        /// </summary>
        [Serializable]
        public class PairIntFloatArray
        {
            [Serializable]
            public class PairIntFloat
            {
                public int itemId;
                public float chance;
            }

            /// <summary>
            /// Default table of five equal entries for item 1, each with chance 0.1.
            /// </summary>
            public PairIntFloat[] pairs = new PairIntFloat[]
            {
                new PairIntFloat() {chance = 0.1f, itemId = 1},
                new PairIntFloat() {chance = 0.1f, itemId = 1},
                new PairIntFloat() {chance = 0.1f, itemId = 1},
                new PairIntFloat() {chance = 0.1f, itemId = 1},
                new PairIntFloat() {chance = 0.1f, itemId = 1}
            };
        }

    }
}
