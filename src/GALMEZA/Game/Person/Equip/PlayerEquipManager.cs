/*
 * Keeps the player's equipped items in a dictionary that maps each balance-data item (armour,
 * weapon or supply) to its inventory record, and reports every change through static events. Equip
 * requests come from context-menu events and from save loading. Each equip first unequips whatever
 * holds the same equip reference, so each reference slot holds one item. Damage calls scale
 * incoming damage by total armour defense and then subtract each armour's absorption; ReduceDamage
 * also wears armour down, which can break and unequip it. Subscriptions live between OnEnable and
 * OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using GALMEZA.Game.Enums;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine.Events;

namespace GALMEZA.Game.Person.Equip
{
    public class PlayerEquipManager : SingletonMonoBehaviour<PlayerEquipManager>
    {
        /// <summary>
        /// Raised after equip, durability and count changes; UnequipItem raises it with a null
        /// record to mark the item as removed.
        /// </summary>
        public static event Action<IEquipable, InventoryRecord> OnEquipedRecord;
        public static event Action<Weapon> OnWeaponEquiped;
        public static event Action<Armour, bool> OnArmourEquiped;
        public static event Action<Supply, bool> OnSupplyEquiped;
        public static event Action<IEquipable, InventoryRecord> OnDurabilityChanged;
        public EquipVisualController EquipVisualManager;
        /// <summary>
        /// Lookups go by EquipReference rather than by key identity. Dictionary.Add throws on a
        /// duplicate key, so Equip calls UnequipItem before each Add.
        /// </summary>
        public Dictionary<IEquipable, InventoryRecord> EquipedItems = new Dictionary<IEquipable, InventoryRecord>();
        /// <summary>
        /// Mirrors the armour records added in Equip; UnequipItem removes the entry again.
        /// </summary>
        public List<InventoryRecord> armourDebug = new List<InventoryRecord>();
        [ContextMenu("Init")]
        void Reset()
        {
            // Runs when the component is added in the editor or through the "Init" context menu,
            // so the visual controller is wired before OnEnable looks for it.
            EquipVisualManager = GetComponent<EquipVisualController>();
        }

        void OnEnable()
        {
            ContextMenuUIController.OnCallEquip += Equip;
            ContextMenuUIController.OnTakeSupply += Equip;
            SaveController.OnLoad += Load;

            // The weapon visual only follows OnWeaponEquiped if the controller reference is
            // already set when the component is enabled.
            if (EquipVisualManager)
            {
                OnWeaponEquiped += EquipVisualManager.EquipWeapon;
            }
        }

        void OnDisable()
        {
            ContextMenuUIController.OnCallEquip -= Equip;
            ContextMenuUIController.OnTakeSupply -= Equip;
            SaveController.OnLoad -= Load;

            if (EquipVisualManager)
            {
                OnWeaponEquiped -= EquipVisualManager.EquipWeapon;
            }
        }


        public void Save(int slot)
        {
            
        }
        /// <summary>
        /// Restores every inventory record with EquipedCount above zero. IsSave is true so the
        /// stored counts are not incremented a second time.
        /// </summary>
        public void Load(int slot)
        {
            var records =
                DataBaseManager.GameDataBase.GetRecords<InventoryRecord, InventoryRecord>(x => x.EquipedCount > 0);

            if (records == null)
            {
                return;
            }
            
            foreach (var record in records)
            {
                Equip(record, IsSave:true);
            }
        }

         
        /// <summary>
        /// Wears an item by value. A record at zero or below is refilled from the balance
        /// durability first, as the next item of the stack. Example: durability 5 and value 3 leave
        /// 2; value 6 leaves -1, so Count drops by one and the next call starts again from the full
        /// balance durability.
        /// </summary>
        public void Disdurable(InventoryRecord record, IEquipable balanceItem = null, int value = 1)
        {
            if (balanceItem == null)
            {
                return;
            }
            if (record.Durability <= 0)
            {
                record.Durability = balanceItem.Durability;

                Debug.Log(" balanceItem.Durability = " + balanceItem.Durability);
            }
            
            record.Durability -= value;

            if (record.Durability <= 0)
            {
                record.Count--;

                if (record.Count <= 0)
                {
                    // The log entry reads the record before UnequipItem removes the dictionary
                    // entry.
                    ItemsLogManager.Instance.AddLogLoosed(EquipedItems[balanceItem], " broken.");
                    UnequipItem(balanceItem.EquipReference);
                }
            }

            if (Singleton && OnDurabilityChanged != null)
            {
                OnDurabilityChanged.Invoke(balanceItem, record);
            }
        }

        /// <summary>
        /// Finds the equipped supply by equip reference, not by object identity, and uses one unit
        /// from both the equipped and the total count.
        /// </summary>
        public void DiscardSupply(Supply supply, int count = 1)
        {
            if (supply == null)
            {
                Debug.LogError("[PlayerEquip] Try To Discard Null Supply");
                return;
            };
            
            var equipped = EquipedItems.Keys.FirstOrDefault(x => x.EquipReference == supply.EquipReference);
            if (equipped == null)
            {
                return;
            }
            
            var r = EquipedItems[equipped];
            
            r.EquipedCount--;
            r.Count--;
            
            if (OnEquipedRecord != null)
            {
                OnEquipedRecord.Invoke(equipped, r);
            }
            
            // The slot is cleared only when the count lands exactly on zero.
            if (r.Count == 0)
            {
                UnequipItem(supply.EquipReference);
            }
        }

        /// <summary>
        /// damage only acts as a gate here; each armour loses its own DamageAbsorption, truncated
        /// to int. No event is raised and no break check is made.
        /// </summary>
        public void DisdurableArmour(int damage)
        {
            foreach(var x in EquipedItems.Keys)
            {
                if (damage > 0)
                {
                    var armour = x as Armour;

                    if (armour != null)
                    {
                        EquipedItems[armour].Durability -= (int) armour.DamageAbsorption;
                    }
                }
            }
        }

        /// <summary>
        /// Example: damage 20, penetration 5 and total defense 10 give a factor of 0.5, so 10
        /// remains. Absorptions of 3 and 4 then leave 3, and 3 is returned.
        /// </summary>
        public float CalculateDamage(float inputDamage, float inputPenetration)
        {   
            //   -1 damage can`t be blocked.

            if (inputPenetration == -1)
            {
                return inputDamage;
            }

            // Zero penetration blocks everything, whatever armour is worn.
            if (inputPenetration == 0)
            {
                return 0;
            }

            var armours = EquipedItems
                .Keys
                .Select(x => x as Armour)
                .Where(x => x != null)
                .ToArray();

            var sum = armours.Sum(x => x.Defense);

            // Mathf.Clamp01 caps the factor at 1, so penetration above total defense never raises
            // the damage.
            inputDamage *= Mathf.Clamp01(inputPenetration / sum);

            foreach (var armour in armours)
            {
                // Absorption stops once the damage reaches zero, so later armours are skipped.
                if (inputDamage > 0)
                {
                    inputDamage -= armour.DamageAbsorption;
                }
            }
            
            return Mathf.Clamp(inputDamage, 0, inputDamage);
        }
        
        
        /// <summary>
        /// Uses the same maths as CalculateDamage, but each armour that absorbs anything also loses
        /// that much durability through Disdurable.
        /// </summary>
        public float ReduceDamage(float inputDamage, float inputPenetration)
        {
            //   -1 damage can`t be blocked.

            if (inputPenetration == -1)
            {
                return inputDamage;
            }

            if (inputPenetration == 0)
            {
                return 0;
            }

            var armours = EquipedItems
                .Keys
                .Select(x => x as Armour)
                .Where(x => x != null)
                .ToArray();

            var sum = armours.Sum(x => x.Defense);

            inputDamage *= Mathf.Clamp01(inputPenetration / sum);

            // The armours array is a snapshot. When Disdurable unequips a broken armour and
            // removes it from EquipedItems, the loop is not disturbed. Each armour is read before
            // its own removal.
            foreach (var armour in armours)
            {
                if (inputDamage > 0 && armour.DamageAbsorption > 0)
                {
                    Disdurable(EquipedItems[armour], armour, (int) armour.DamageAbsorption);
                    inputDamage -= armour.DamageAbsorption;
                }
            }

            return Mathf.Clamp(inputDamage, 0, inputDamage);
        }
        
        /// <summary>
        /// Re-sends every equipped entry so listeners can rebuild their state.
        /// </summary>
        public void UpdateUIController()
        {
            foreach (var record in EquipedItems)
            {
                if (Singleton && OnEquipedRecord != null)
                {
                    OnEquipedRecord.Invoke(record.Key, record.Value);
                }
            }
        }

        /// <summary>
        /// Passes IsSave as false, so the counts are incremented as for a user action.
        /// </summary>
        public void Equip(InventoryRecord record)
        {
            Equip(record, false);
        }
        /// <summary>
        /// Takes the first entry in the supply slot. When there is none, the default pair has a
        /// null key and null is returned. A supply is returned only if its attack type matches the
        /// weapon and its record still has stock and an equipped count.
        /// </summary>
        public Supply GetEquipedSupply(Weapon weapon)
        {
            var record = EquipedItems.FirstOrDefault(x => x.Key.EquipReference == EquipReference.Supply);
            var rec = record.Value;
                
            var result = record.Key as Supply;

            if (result != null)
                if (result.AttackType == weapon.AttackType)
                    if (rec != null)
                        if (rec.Count > 0)
                            if (rec.EquipedCount > 0)
                                return result;
            
            return null;
        }

        /// <summary>
        /// Scans all inventory records with stock and the supply type, and returns the first whose
        /// balance entry has the weapon's attack type.
        /// </summary>
        public Supply GetInventorySupply(Weapon weapon)
        {
            var records = DataBaseManager.GameDataBase.GetRecords<InventoryRecord, InventoryRecord>(x => true);
            records = records.Where(x => x.Count > 0 && DataBaseManager.IdToType(x.Id) == ItemTypes.Supply).ToArray();
            
            Supply supply = null;
            foreach (var record in records)
            {
                supply = DataBaseManager.BalanceDataBase.GetRecord<Supply, UltimateData>(x => x.Id == record.Id);

                if (supply != null)
                {
                    if (supply.AttackType == weapon.AttackType)
                    {
                        return supply;
                    }    
                }
            }

            // supply holds only the last lookup. The message appears when there were no candidates
            // or when the last one had no balance entry, not when every candidate had the wrong
            // type.
            if (supply == null)
            {
                Debug.Log("[PlayerEquip] There is no Supply with Type " + weapon.AttackType + " in Inventory; ");
            }
            
            return null;
        }
        
        public void AutoEquip()
        {
            
        }
        
        /// <summary>
        /// Casts to BaseItem to get the Id, then equips the matching inventory record. A missing
        /// record reaches the null warning in Equip.
        /// </summary>
        public void Equip(IEquipable equipable)
        {
            var balanceItem = equipable as BaseItem;
            if (balanceItem == null)
            {
                Debug.LogError("[PlayerEquip] CANT CAST EQUIPABE!!!");
                return;
            }

            InventoryRecord record = null;
            record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(x => x.Id == balanceItem.Id);
            Equip(record);
        }
        public void Equip(InventoryRecord record, bool IsSave = false)
        {
            if (record == null)
            {
                Debug.LogWarning("[PlayerEquip] Cant Equip null");
                return;
            }

            IEquipable equipable = null;
            var type = DataBaseManager.IdToType(record.Id);

            Debug.Log("[PlayerEquip] Equip System: Equip " + type + record.Id);
            
            switch (type)
            {
                case ItemTypes.Armour:
                    var armour = DataBaseManager.BalanceDataBase.GetRecord<Armour, UltimateData>(x => x.Id == record.Id);
                    equipable = armour;
                    // Clears the armour slot first so the Add below finds no duplicate.
                    UnequipItem(armour.EquipReference);
                    
                    armourDebug.Add(record);
                    EquipedItems.Add(armour, record);

                    if (!IsSave)
                    {
                        Debug.LogError("[PlayerEquip] Equip System: EquipedCount++");
                        record.EquipedCount++;
                    }

                    Debug.Log("[PlayerEquip] Equip System: armour " + armour);
                    if (armour != null)
                    {
                        if (Singleton && OnArmourEquiped != null)
                            OnArmourEquiped.Invoke(armour, true);
                    }

                    break;
                case ItemTypes.Weapon:

                    var weapon = DataBaseManager.BalanceDataBase.GetRecord<Weapon, UltimateData>(x => x.Id == record.Id);
                    equipable = weapon;
                    UnequipItem(weapon.EquipReference);

                    EquipedItems.Add(weapon, record);

                    if (!IsSave)
                    {
                        record.EquipedCount++;
                        Debug.LogError("Equip System: EquipedCount++");
                    }

                    if (weapon != null)
                    {
                        // A new weapon with no matching supply equipped pulls the first matching
                        // supply from the inventory.
                        if (GetEquipedSupply(weapon) == null)
                        {
                            var supply = GetInventorySupply(weapon);
                            if (supply != null)
                            {
                                // Re-enters Equip through the IEquipable overload, which unequips
                                // any supply already in the supply slot.
                                Equip(supply);
                            }
                        }
                        
                        Debug.Log("Equip System: Equip Weapon " + weapon);
                        if (Singleton && OnWeaponEquiped != null)
                        {
                            Debug.Log("OnWeaponEquiped");
                            OnWeaponEquiped.Invoke(weapon);
                        }
                    }

                    break;
                case ItemTypes.Supply:

                    var supp = DataBaseManager.BalanceDataBase.GetRecord<Supply, UltimateData>(x => x.Id == record.Id);
                    equipable = supp;
                    // On the load path the supply is not added to EquipedItems and its counts stay
                    // as stored; only the event is raised.
                    if (!IsSave)
                    {
                        UnequipItem(supp.EquipReference);

                        EquipedItems.Add(supp, record);

                        Debug.LogError("Equip System: EquipedCount++");
                        // The whole stack is equipped at once.
                        record.EquipedCount = record.Count;   
                    }
                   

                    if (supp != null)
                    {
                        Debug.Log("Equip System: Equip Supply " + supp);
                        if (Singleton && OnSupplyEquiped != null)
                        {
                            Debug.Log("OnArmourEquiped");
                            OnSupplyEquiped.Invoke(supp, true);
                        }
                    }

                    break;
                default:
                    Debug.LogError("Equip System: Unpredicted Type");
                    return;
            }

            if (equipable.EquipReference == EquipReference.None)
            {
                Debug.LogError("Equip System: No Equip reference");
                return;
            }

            // A record that has never been worn gets the balance durability.
            if (record.Durability == 0)
            {
                record.Durability = equipable.Durability;
            }
            
            if (Singleton && OnEquipedRecord != null)
            {
                OnEquipedRecord.Invoke(equipable, record);
            }
        }

        /// <summary>
        /// Finds the first item in the slot and decrements its record's equipped count directly. It
        /// then raises the removal and type-specific events; a null weapon tells listeners to clear
        /// the weapon, and a supply's equipped count is zeroed.
        /// </summary>
        public void UnequipItem(EquipReference equipReference)
        {
            var res = EquipedItems.Keys.FirstOrDefault(x => x.EquipReference == equipReference);

            if (res == null)
            {
                return;
            }
            
            EquipedItems[res]._equipedCount--;
            if (Singleton && OnEquipedRecord != null)
            {
                OnEquipedRecord.Invoke(res, null);
            }

            var weapon = res as Weapon;
            var armour = res as Armour;
            var supply = res as Supply;
            
            if (armour != null)
            {
                if (Singleton && OnArmourEquiped != null)
                    OnArmourEquiped.Invoke(armour, false);
            }

            if (supply != null)
            {
                if (Singleton && OnSupplyEquiped != null)
                {
                    OnSupplyEquiped.Invoke(supply, false);
                }
                EquipedItems[res]._equipedCount = 0;
            }

            if (weapon != null)
            {
                if (Singleton && OnWeaponEquiped != null)
                {
                    OnWeaponEquiped.Invoke(null);
                }
            }

            // The record is read before the key is removed, so the debug list entry can still be
            // found.
            armourDebug.Remove(EquipedItems[res]);
            EquipedItems.Remove(res); 
        }
    }
}
