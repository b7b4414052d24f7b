/*
 * Turns a scene object into a lootable pickup. It holds a list of inventory records, each with a
 * drop rate, and rolls that list when the player uses it, sending the results to the inventory
 * through DataBaseManager. Initialize fills the list and the pickup time from the balance
 * database, keyed by a source name taken from the GameObject's name unless one is passed in. Use
 * rolls the drop, saves the RespawnModule state, marks the object inactive and, unless
 * DontDestroyOnUse is set, dissolves it and returns it to SmartPool. Records that do not fit the
 * inventory are handed to a sack spawned from Resources.
 */
using GALMEZA.Game.Environment;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using UnityEngine.Events;
using UnityEngine.UI;
using GALMEZA.Portable.Timer;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Pool;
using GALMEZA.Base.Sound;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Linq.Expressions;
using GALMEZA.Game.Interact.MiningTool.UI;
using GALMEZA.Base.Events.Abstract;
using UnityEngine;

namespace GALMEZA.Game.Interact
{
    [Serializable,ExecuteInEditMode]
    public class DropBase : InteractableBase
    {
        Collider _collider;
        [Space(15)]
        public bool IsPickupAble;
        public bool DontDestroyOnUse;
        [Space(10)]
        public PairInvenyoryRecordRate[] items = new PairInvenyoryRecordRate[] { };  

        /// <summary>
        /// Empty means SourceName derives the name from the GameObject on its next read.
        /// </summary>
        string _sourceName = string.Empty;

        public DissolveEffector _dissolver;


        /// <summary>
        /// When set, Start calls Initialize with the derived source name and puts the collider on
        /// the interactable layer.
        /// </summary>
        public bool InitOnStart;

        [SerializeField]
        RespawnModule _respawnModule;

        public float PickupTime = 1f;

        /// <summary>
        /// The base interaction flag maps straight onto IsPickupAble, so clearing IsActive in Use
        /// also stops further pickup.
        /// </summary>
        public override bool IsActive { get => IsPickupAble; set => IsPickupAble = value; }

        public override float InteractTime => PickupTime;

        public override IconPath IconName => IconPath.TakeIcon;

        public override string MenuName => "Gather Loot";

        public Collider Collider
        {
            get
            {
                if(_collider == null)
                {
                    _collider = GetComponentInChildren<Collider>();
                }
                return _collider;
            }
        }

        /// <summary>
        /// Removes the highlight first. With a DissolveEffector, the pool despawn waits for the
        /// dissolve callback; without one, it happens at once.
        /// </summary>
        public void Despawn()
        {
            UnHightlight();
            if (Dissolver)
            {
                Dissolver.StartDisolve(() =>
                {
                    SmartPool.Instance.Despawn(gameObject);
                });
            }
            else
            {
                SmartPool.Instance.Despawn(gameObject);
            }
        }

        public DissolveEffector Dissolver
        {
            get
            {
                if (_dissolver == null)
                {
                    _dissolver = GetComponent<DissolveEffector>();
                }
                return _dissolver;
            }
        }


        /// <summary>
        /// The respawn state is loaded only when a RespawnModule was assigned in the field. The
        /// lazy property is not used here, so no module is added.
        /// </summary>
        void Start()
        {
            if (InitOnStart)
            {
                Initialize(SourceName, true);
            }

            if (_respawnModule)
            {
                _respawnModule.Load(SaveController.GlobalSaveId);
            }
        }

        /// <summary>
        /// Order matters here: the drop is granted and the respawn state saved before IsActive is
        /// cleared and the object despawned.
        /// </summary>
        public override void Use()
        {
            
            GetDrop(transform.position);
            RespawnModule.Save(SaveController.GlobalSaveId);

            IsActive = false;

            if (!DontDestroyOnUse)
            {
                Despawn();
            }

        }

        /// <summary>
        /// Example: take entries {Id 5, Count 2, rate 1} and {Id 5, Count 3, rate 0.4}. With a roll
        /// of 0.3 on the second, both pass and the second adds its Count 3 onto the list entry made
        /// from the first. With a roll of 0.7, only the first is kept. A rate of 1 always passes,
        /// since Random.value never exceeds 1.
        /// </summary>
        public void GetDrop(Vector3 pos)
        {
            List<InventoryRecord> invenoryRecords = new List<InventoryRecord>();

            foreach (var item in items)
            {
                var chance = UnityEngine.Random.value;

                if (chance > item.rate) continue;


                var record = invenoryRecords.FirstOrDefault(x => x.Id == item.record.Id);

                if (record == null)
                {
                    invenoryRecords.Add(item.record.Copy());
                }
                else
                {
                    record.Count += item.record.Count;
                }

            }

            // The returned list holds the records that did not fit. Null or empty means everything
            // was added.
            var FitInto = DataBaseManager.Instance.AddInventoryRecords(invenoryRecords);




            if (FitInto != null && FitInto.Count != 0)
            {
                TipsManager.Instance.AddTip("Inventory is full!",3,TipsType.Negative);

                // The overflow goes into a pooled sack at IconPosition. Each record gets rate 1 so
                // the sack always yields all of it, and InitOnStart is cleared so a Start on the
                // sack does not replace those items from the database.
                var g = SmartPool.Instance.Spawn(
                    Resources.Load("Items/" + DataBaseManager.GetResourcesPath("Sack")) as GameObject,
                    IconPosition, transform.rotation);
                var droper = g.GetComponent<DropBase>();

                if (droper)
                {
                    droper.items = FitInto.Select(x=>new PairInvenyoryRecordRate { rate = 1f, record = x}).ToArray();    
                }
                
                droper.IsPickupAble = true;
                droper.InitOnStart = false;

                // The sack is scheduled back to the pool with a delay argument of 60.
                SmartPool.Instance.Despawn(g, 60);
            }

            // A zero position skips the effect, and only the first granted record's id is passed.
            if (pos != Vector3.zero && invenoryRecords.Count > 0)
            {
                PickupEffect(invenoryRecords[0].Id, pos);
            }
        }

        protected void PickupEffect(int id, Vector3 pos)
        {
        }


        [SerializeField]
        RespawnModule RespawnModule
        {
            get
            {
                if (_respawnModule == null)
                {
                    _respawnModule = GetComponent<RespawnModule>();
                }
                if (_respawnModule == null)
                {
                    _respawnModule = gameObject.AddComponent<RespawnModule>();
                }
                return _respawnModule;
            }
        }

        /// <summary>
        /// Example: a GameObject named "Tree (3)" gives "Tree", and "Rock(Clone)" gives "Rock". The
        /// result is cached until Initialize sets another value.
        /// </summary>
        public string SourceName
        {
            get
            {
                if (string.IsNullOrEmpty(_sourceName))
                {
                    _sourceName = gameObject.name.Split(' ')[0].Split('(')[0];
                }
                return _sourceName;
            }
        }

        [ContextMenu("[Init] SourceFromGoName")]
        public void SourceFromName()
        {

            // With no arguments this resolves to the four-parameter Initialize declared here. The
            // source then comes from the GameObject name, and the collider layer is left
            // unchanged.
            Initialize();
            
        }

        /// <summary>
        /// Replaces items with a single guaranteed weapon record. Its durability comes from the
        /// Weapon balance entry and its Name is the GameObject name. If no entry matches, items are
        /// left as they were.
        /// </summary>
        [ContextMenu("WeaponFromName")]
        public void WeaponFromName()
        {
            var id = DataBaseManager.NameToId(SourceName);
            var recw = DataBaseManager.BalanceDataBase.GetRecord<Weapon, UltimateData>(x => x.Id == id);
            
            

            if (recw == null)
            {
                Debug.Log(name + " source not found.");
                return;
            }

            var rec = new InventoryRecord() { Count = 1, Durability = recw.Durability, Id = id, Name = name };

            items = new PairInvenyoryRecordRate[1];
            items[0] = new PairInvenyoryRecordRate { rate = 1f, record = rec };

            if (items.Length > 0)
            {
                IsPickupAble = true;
                PickupTime = 3;
            }
        }

        /// <summary>
        /// Same as WeaponFromName but without a balance lookup: durability is 0 and the id comes
        /// from NameToId alone.
        /// </summary>
        [ContextMenu("ObjectFromName")]
        public void ObjectFromName()
        {
            var id = DataBaseManager.NameToId(SourceName);
            var rec = new InventoryRecord() { Count = 1, Durability = 0, Id = id, Name = name };

            items = new PairInvenyoryRecordRate[1];
            items[0] = new PairInvenyoryRecordRate { rate = 1f, record = rec };

            if (items.Length > 0)
            {
                IsPickupAble = true;
                PickupTime = 3;
            }
        }

        /// <summary>
        /// Looks up the SourceBalance for SourceName and passes its RespawnTime to the module. The
        /// RespawnModule property adds that component if none exists.
        /// </summary>
        [ContextMenu("Init Respawn")]
        public void InitRespawn()
        {
            var res = DataBaseManager.BalanceDataBase.GetRecord<SourceBalance>(x => x.SourceName == SourceName);
            RespawnModule.InitializeRespawn(res.RespawnTime);
        }

        /// <summary>
        /// A null or empty sourceName leaves SourceName to fall back on the GameObject name.
        /// Missing balance or drops are looked up by that name. With no balance found, PickupTime
        /// keeps its current value; with no drops found, items are kept and a warning is logged.
        /// </summary>
        public void Initialize(string sourceName = null, bool interactable = false, SourceBalance balance = null, SourceDrop[] sourceDrops = null)
        {
            _sourceName = sourceName;
            if (interactable)
            {
                // Moves the collider's GameObject to layer 29, the same layer the other
                // interactables here set on themselves.
                Collider.gameObject.layer = 29;
            }



            if (balance == null)
            {
                balance = DataBaseManager.BalanceDataBase.GetRecord<SourceBalance, SourceBalance>(x => x.SourceName == SourceName);
            }


            if (balance != null)
            {
                PickupTime = balance.InteractTime;
            }

            if (sourceDrops == null)
            {
                sourceDrops = DataBaseManager.BalanceDataBase.GetRecords<SourceDrop, SourceDrop>(x => x.SourceName == SourceName);
            }

            if (sourceDrops != null)
            {
                items = SourceDrop.ToInventoryRecord(sourceDrops);
            }
            else
            {
                Debug.LogWarning("[DropBase] Drop Not Found " + SourceName);
            }

        }


        /// <summary>
        /// Replaces the drop table as given, without touching PickupTime, SourceName or layers.
        /// </summary>
        public void Initialize(PairInvenyoryRecordRate[] records)
        {
            items = records; 
        }

    }

    
    
}
