/*
 * Declares the spear attack, which overrides nothing from AttackWeapon except reporting
 * AttackType.Spear.
 */
using UnityEngine;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Person.Equip;

namespace GALMEZA.Game.Person.Attack {
    public class SpearAttack : AttackWeapon {
        public override AttackType Type {
            get {
                return AttackType.Spear;
            }
        }
    }
}
