/*
 * Default melee weapon. On the attack peak it casts the given ray for an EnvironmentObject,
 * applies weapon, base and supply damage, wears the equipped weapon and updates the target UI. Its
 * recharge coroutine shows a countdown tip every frame until AttackRate seconds have passed.
 */
using System.Collections;
using CnControls;
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;


namespace GALMEZA.Game.Person.Attack
{
    public class AttackWeapon : AttackWeaponBase
    {
        public override Enums.AttackType Type
        {
            get { return Enums.AttackType.Melee; }
        }

        public override IEnumerator WaitForRecharge(Animator Animator, Weapon weapon)
        {
            if (weapon == null)
            {
                yield break;
            }
            
            // A zero rate ends at once, and a negative rate also skips the loop below because 0 is
            // not less than it.
            if (weapon.AttackRate == 0)
            {
                yield break;
            }
            
            var time = 0f;
            while (time < weapon.AttackRate)
            {
                // The tip shows the seconds left, so with AttackRate 1.5, after about 0.5 s it
                // shows about 1.
                TipsManager.Instance.AddTip("Weapon is Recharging. " + (weapon.AttackRate - time), 3f);
                time += Time.deltaTime;
                yield return null;
            }
        }
        
        public override void OnPeak(Ray ray)
        {
            Debug.DrawRay(ray.origin, ray.direction, Color.black, 1f);
            RaycastHit hit;    
            var enemy = PlayerAttack.GetHittedAll<EnvironmentObject>(ray, out hit, 0.3f, QueryTriggerInteraction.Ignore);
            // When nothing is hit there is no damage, wear, particles or UI update.
            if (!enemy)
            {
                return;
            }
            
            var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
            
            // Example: weapon Damage 10, BaseDamage 2 and a supply with Damage 3 deal 15.
            // Penetration is the weapon's value plus the supply's only.
            var trueDamage = PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage;
            var trueDefensePenetration = PlayerAttack.EquipedWeapon.DefensePenetration;

            if (supply != null)
            {
                trueDefensePenetration += supply.DefensePenetration;
                trueDamage += supply.Damage;
            }
            
            enemy.GetDamage(trueDamage, trueDefensePenetration, PlayerAttack.transform, hit.point, hit.collider);
            PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);

            if (enemy.Effector)
            {
                enemy.Effector.SpawnParticles(hit);
            }

            TargetInfoUIController.Instance.SetInto(enemy.Health.Percents, enemy.Balance.DisplayName);
        }
    }
}
