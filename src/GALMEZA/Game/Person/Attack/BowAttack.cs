/*
 * Bow attack. CanStart demands an equipped supply, OnBegin spawns the arrow model from Resources
 * under ArrowDot, and OnPeak releases it toward whatever the crosshair ray hits. One supply and
 * weapon durability are spent at release, while damage is applied later in ArrowSendDamage when
 * the arrow's impact callback fires. activeArrow is the state shared between OnBegin and OnPeak,
 * so OnBegin must have run before OnPeak.
 */
using System.Linq;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    public class BowAttack : AttackWeapon
    {
        public override Enums.AttackType Type
        {
            get { return Enums.AttackType.Bow; }
        }

        [Header("Bow")] public Transform ArrowDot, ArrowTarget;
        public ArrowScript activeArrow;

        public override bool CanStart(Animator animator)
        {
            var flag = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon) != null;
            if (!flag)
            {
                TipsManager.Instance.AddTip("There is no Arrows equiped.", 3f);
            }
            return flag;
        }

        public override void OnBegin()
        {
            // Takes the first equipped item whose key is in the Supply slot; its record Name
            // selects the prefab path Items/<Name>.
            var Supply = PlayerEquipManager.Instance.EquipedItems.FirstOrDefault(x =>
                x.Key.EquipReference == Enums.EquipReference.Supply);

            DataBase.InventoryRecord inventoryRecord = Supply.Value;
            // The arrow is spawned through the pool and parented to ArrowDot at unit scale, so it
            // follows the bow until release.
            GameObject arrowGO = SmartPool.Instance.Spawn(Resources.Load("Items/" + inventoryRecord.Name) as GameObject,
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
            
            // Detached from ArrowDot so the arrow moves in world space after release.
            activeArrow.transform.SetParent(null);

            // This is the hit point in the enemy's local space, or zero when the ray hit nothing.
            var dir = enemy == null ? Vector3.zero : enemy.transform.InverseTransformPoint(hit.point);
            Debug.Log("point" + dir);

            // The lambda below captures this supply, while the discard that follows spends it at
            // release rather than at impact.
            var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
            
            PlayerEquipManager.Instance.DiscardSupply(supply);
            PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
            
            activeArrow.LaunchTo(enemy, dir, tr => ArrowSendDamage(tr, supply));
        }
        
        /// <summary>
        /// Callback from the arrow on impact, with the supply it was shot with, so the last arrow
        /// spent at release still adds its damage.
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
            
            // Weapon and base stats are read at impact time, so they reflect whatever is equipped
            // then. For example, Damage 8, BaseDamage 2 and supply Damage 5 give 15.
            var trueDamage = PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage;
            float trueDefensePenetration = PlayerAttack.EquipedWeapon.DefensePenetration;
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
