/*
 * Base for attack behaviours. It holds the PlayerAttack reference, lets subclasses override the
 * start, begin, end, pause and break hooks, and requires them to provide the peak action and a
 * recharge coroutine.
 */
using System.Collections;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    public abstract class AttackWeaponBase : MonoBehaviour
    {
        public PlayerAttack PlayerAttack;
        public virtual Enums.AttackType Type
        {
            get { return Enums.AttackType.Melee; }
        }

        public virtual bool CanStart(Animator Animator)
        {
            // This reads PlayerAttack's Animator, not the argument, and allows a start only while
            // IsAttack is false.
            return !PlayerAttack.Animator.GetBool("IsAttack");
        }

        public virtual void OnBegin()
        {
        }

        public virtual void OnEnd()
        {
        }

        public virtual bool PauseCondition()
        {
            return false;
        }

        public virtual bool BreakCondition()
        {
            return false;
        }
        
        public abstract IEnumerator WaitForRecharge(Animator Animator, DataBase.Weapon weapon);
        
        public abstract void OnPeak(Ray ray);
    }
}
