/*
 * Drives one melee attack through the animator. InitializeAttack sets IsAttack and zeroes Combo,
 * the On... hooks forward to the AttackWeapon given to SetWeapon, and OnAttackEnd or Revert clear
 * the attack again. Between OnComboStart and OnComboEnd a single click is listened for, and if
 * stamina can pay for it, Combo goes up. Every write to Combo also writes the animator's Combo
 * integer, so the two stay equal.
 */
using GALMEZA.Game.Person.AnimatorEvents;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    [RequireComponent(typeof(PlayerAttack))]
    public class AttackComboListener : MonoBehaviour
    {
        public PlayerAttack _playerAttack;
        public PlayerStaminaManager _staminaManager;

        private AttackWeapon _currentWeapon;
        public int Combo;
       
        /// <summary>
        /// Unity calls this when the component is added or reset. It fills both references from the
        /// same GameObject, and RequireComponent guarantees that PlayerAttack is there.
        /// </summary>
        private void Reset()
        {
            _playerAttack = GetComponent<PlayerAttack>();
            _staminaManager = GetComponent<PlayerStaminaManager>();
        }

        private void OnEnable()
        {
            // Revert runs whenever the animator reports its default state. This closes any open
            // combo window and drops IsAttack even if OnComboEnd or OnAttackEnd never ran.
            AttackAnimatorEvents.OnDefaultStateEnter += Revert;
        }

        private void OnDisable()
        {
            AttackAnimatorEvents.OnDefaultStateEnter -= Revert;
        }

        public void Revert()
        {
            UserControl.OnClicked -= AttackComboListen;
            if (_playerAttack)
            {
                _playerAttack.Animator.SetBool("IsAttack", false);
            }
        }
        
        public void SetWeapon(AttackWeapon attackWeapon)
        {
            _currentWeapon = attackWeapon;
        }

        public void InitializeAttack()
        {
            _playerAttack.Animator.SetBool("IsAttack", true);
            _playerAttack.Animator.SetInteger("Combo", 0);
            Combo = 0;
        }

        public void OnAttackBegin()
        {
            if (!_currentWeapon)
            {
                return;
            }
            
            _currentWeapon.OnBegin();
        }

        public void OnAttackPeak()
        {
            if (!_currentWeapon)
            {
                return;
            }

            Debug.Log("[AttackCombo] OnAttackPeak");
            // The peak is skipped while animator layer 2 is mid-transition, so no hit is dealt
            // while that layer blends between states.
            if (_playerAttack.Animator.IsInTransition(2))
            {
                Debug.Log("IsInTransition");
                return;
            }
            
            _currentWeapon.OnPeak(CrossHair.CrossHairUIController.Instance.attackRay);
        }
        
        public void OnAttackEnd()
        {
            if (!_currentWeapon)
            {
                return;
            }
            
            _currentWeapon.OnEnd();
            
            _playerAttack.Animator.SetBool("IsAttack", false);
            _playerAttack.Animator.SetInteger("Combo", 0);
            Combo = 0;
        }
        
        public void OnComboStart()
        {
            UserControl.OnClicked += AttackComboListen;
        }
        
        public void OnComboEnd()
        {
            UserControl.OnClicked -= AttackComboListen;
        }
        
        public void AttackComboListen(Vector3 mousePosition)
        {
            // The handler unsubscribes first, so only the first click in a window counts, even
            // when stamina is short. For example, Combo 1 and a paid click give Combo 2 and
            // animator Combo 2.
            UserControl.OnClicked -= AttackComboListen;
            if (!_staminaManager)
            {
                return;
            }
            
            if (_staminaManager.TryStaminaDrow(7f))
            {
                Combo++;
                _playerAttack.Animator.SetInteger("Combo", Combo);
            }
        }
    }
}
