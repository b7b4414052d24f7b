/*
 * Implements the one-handed shooting attack and a brief flash object. ShotAttack starts only when
 * a matching supply is equipped. At the attack's peak it sphere-casts the crosshair ray and
 * damages the EnvironmentObject found there. It then spends one supply and one point of
 * durability, and shows the equipped weapon's flash through ShootingWeapon.Flicker.
 */
using UnityEngine;
using System.Collections;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.Tips;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Reusable.Scriptable;
using GALMEZA.Game.Enums;
using GALMEZA.Game.CrossHair;

public class ShootingWeapon : MonoBehaviour {
    public GameObject go;

    /// <summary>
    /// One cached wait is reused by every flicker rather than allocated per shot.
    /// </summary>
    private WaitForSeconds wait = new WaitForSeconds(0.05f);

    public IEnumerator Flicker() {
        // Adds a random roll of 0 to 180 degrees around the forward axis, so repeated flashes
        // differ.
        go.transform.rotation = Quaternion.Euler(go.transform.rotation.eulerAngles + Vector3.forward * Random.value * 180);
        go.SetActive(true);
        yield return wait;
        go.SetActive(false);
    }
}


namespace GALMEZA.Game.Person.Attack {
    public class ShotAttack : AttackWeapon {
        [Header("Shoot")]
        public SimpleAudioEvent _shootAudio;

        public AudioSource _attackAudioSource;

        public override AttackType Type {
            get {
                return AttackType.ShootOneHand;
            }
        }

        public override bool CanStart(Animator animator) {
            // The animator argument is unused. Starting depends only on GetSupply, and a tip is
            // shown when it fails.
            var result = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon) != null;
            if(!result) {
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Wrong Supply Equiped.", 3f, TipsType.Spare);
            }
            return result;
        }

        public override bool PauseCondition() {
            return CnControls.CnInputManager.GetButton("Screen Touch");
        }

        public override void OnPeak(Ray ray) {
            // Uses the crosshair's attack ray, not the ray argument, with a radius of 1 instead of
            // the default 0.2.
            var hitted = PlayerAttack.GetHittedAll<EnvironmentObject>(CrossHairUIController.Instance.attackRay, out var hit, 1f, QueryTriggerInteraction.Ignore);


            if (hitted) {
                var shootObj = PlayerEquipManager.Instance.EquipVisualManager._weaponEquiped.GetComponent<ShootingWeapon>();
                if(shootObj) {
                    StartCoroutine(shootObj.Flicker());
                }
                // Damage is the weapon's damage plus the player's base damage, for example 12 + 3
                // = 15.
                hitted.GetDamage(PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage, PlayerAttack.EquipedWeapon.DefensePenetration, transform, hit.point, hit.collider);
                var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
                // Supply and durability are consumed only on a hit; a shot that finds no
                // EnvironmentObject spends nothing.
                PlayerEquipManager.Instance.DiscardSupply(supply, 1);
                PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon, 1);
                
                if(hitted.Effector) {
                    hitted.Effector.SpawnParticles(hit);
                }
                if(TargetInfoUIController.Instance) {
                    TargetInfoUIController.Instance.SetInto(hitted.Health.Percents, hitted.Balance.DisplayName);
                } else {
                    Debug.LogWarning("NO TargetInfoUIController");
                }
            }
        }
    }
}
