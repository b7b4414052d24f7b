/*
 * Crossbow attack with the bow's flow. A bolt is required to start, is spawned from Resources
 * under ArrowDot in OnBegin, is released on the peak toward the crosshair target, and is scored on
 * impact through ArrowSendDamage. Unlike the bow, OnPeak does nothing when no bolt was spawned, so
 * no supply or durability is spent in that case.
 */
using System.Linq;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    public class CrossBowAttack : AttackWeapon
    {
        public override Enums.AttackType Type
        {
            get { return Enums.AttackType.Crossbow; }
        }

        [Header("Bow")] public Transform ArrowDot, ArrowTarget;
        public ArrowScript activeArrow;

        public override bool CanStart(Animator animator)
        {
            // Shows a tip and refuses to start when GetSupply finds no bolt for the equipped
            // weapon.
            var flag = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon) != null;
            if (!flag)
            { 
                TipsManager.Instance.AddTip("There is no Bolts equiped.", 3f);
            }
            return flag;
        }

        public override void OnBegin()
        {
            // Takes the first equipped entry in the Supply slot; its record Name selects the
            // prefab Items/<Name>.
            var Supply = Equip.PlayerEquipManager.Instance.EquipedItems.FirstOrDefault(x =>
                x.Key.EquipReference == Enums.EquipReference.Supply);

            DataBase.InventoryRecord inventoryRecord = Supply.Value;
            // A pooled spawn parented to ArrowDot at unit scale, so the bolt stays on the crossbow
            // until the peak.
            var arrowGO = SmartPool.Instance.Spawn(Resources.Load("Items/" + inventoryRecord.Name) as GameObject,
                    ArrowDot.position,
                    ArrowDot.rotation,
                    ArrowDot,
                    Vector3.one);

            activeArrow = arrowGO.GetComponent<ArrowScript>();
            
            if (activeArrow == null)
            {
                Debug.LogError("ArrowScript Not Found");
            }
        }

        
        
        public override bool PauseCondition()
        {
            return CnControls.CnInputManager.GetButton("Screen Touch");
        }

        public override void OnPeak(Ray ray)
        {
            RaycastHit hit;
            var enemy = PlayerAttack.GetHittedAll<Environment.EnvironmentObject>(
                CrossHair.CrossHairUIController.Instance.attackRay,
                out hit, 0.3f, QueryTriggerInteraction.Ignore);
            
            if (activeArrow)
            {
                activeArrow.transform.SetParent(null);

                // The target point in the enemy's local space, or zero when the ray hit nothing;
                // the bolt is launched either way.
                var dir = enemy == null ? Vector3.zero : enemy.transform.InverseTransformPoint(hit.point);

                // Fetched before DiscardSupply. The lambda keeps this reference while the discard
                // spends the bolt now.
                var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
            
                PlayerEquipManager.Instance.DiscardSupply(supply);
                PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
            
                activeArrow.LaunchTo(enemy, dir, tr => ArrowSendDamage(tr, supply));
            }
        }

        /// <summary>
        /// Impact callback, with the supply the bolt was shot with, so its stats apply even when it
        /// was the last one.
        /// </summary>
        public void ArrowSendDamage(Transform tr, DataBase.Supply supply)
        {
            if (tr == null)
            {   
                return;
            }

            var enemy = tr.GetComponentInParent<Environment.EnvironmentObject>();
            if (enemy == null)
            {
                Debug.LogError("EO == 0 | " + tr.gameObject.name);
                return;
            }
            
            // Example: weapon Damage 12, BaseDamage 3 and supply Damage 4 give 19. Weapon and base
            // values are read at impact, not at release.
            var trueDamage = PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage;
            var trueDefensePenetration = PlayerAttack.EquipedWeapon.DefensePenetration;
            if (supply != null)
            {
                trueDefensePenetration += supply.DefensePenetration;
                trueDamage += supply.Damage;
            }

            enemy.GetDamage(trueDamage, trueDefensePenetration, PlayerAttack.transform);
            TargetInfoUIController.Instance.SetInto(enemy.Health.Percents, enemy.Balance.DisplayName);
        }
    }
}
