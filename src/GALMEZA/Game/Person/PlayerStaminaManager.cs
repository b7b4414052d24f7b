/*
 * Holds the player's stamina and spends or refills it. Attacks draw fixed amounts through
 * TryStaminaDrow. UpdateStamina drains stamina per second while running or swimming, and otherwise
 * refills it once no draw has happened for _refillTime seconds. Every change raises
 * OnStaminaPercentsChange with the new percentage.
 */
using UnityEngine;
using GALMEZA.Reusable;
using GALMEZA.Portable.Singletons;
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;

namespace GALMEZA.Game.Person {
    [Serializable]
    public class PlayerStaminaManager : MonoBehaviour {
        [SerializeField]
        RangedFloatValue _stamina = new RangedFloatValue(0, 100, 100);

        public float drowFactor = 1.5f;
        public float refillFactor = 10f;
        /// <summary>
        /// Starts at float.MinValue, so refilling is allowed from the first update.
        /// </summary>
        float _refilTimer = float.MinValue;
        [SerializeField] private float _refillTime = 1f;
        #region Events
        public static event Action OnStaminaDrowFailed;
        #endregion
        /// <summary>
        /// Fails without spending anything when current stamina is below the cost, and raises
        /// OnStaminaDrowFailed.
        /// </summary>
        public bool TryStaminaDrow(float value) {
            if (_stamina.CurrentValue < value) {
                OnStaminaDrowFailed?.Invoke();
                return false;
            }
            DrowStamina(value);
            return true;

        }

        public void DrowStamina(float value) {
            // Every draw restarts the refill delay.
            _refilTimer = Time.time;
            _stamina.CurrentValue -= value;
            OnStaminaPercentsChange?.Invoke(_stamina.Percents);
        }

        public bool IsStaminaDrowing() {
            // Running drains stamina only when horizontal plus vertical input, in any direction,
            // exceeds 0.8. Swimming always drains.
            if ((SingletonMonoBehaviour<PersonInput>.Instance._moveState == PersonInput.PersonMoveState.Run) && (Mathf.Abs(SingletonMonoBehaviour<PersonInput>.Instance.HorizontalInput) + Mathf.Abs(SingletonMonoBehaviour<PersonInput>.Instance.VerticalInput)) > 0.8) {
                return true;
            }

            if(SingletonMonoBehaviour<PersonInput>.Instance.ForceState == PersonInput.PersonMoveState.Swim) {
                return true;
            }
            return false;
        }

        public bool CanDrow(Weapon weapon) {
            // The weapon is not consulted; 7 matches the cost that PlayerAttack draws per attack.
            return _stamina.CurrentValue >= 7;
        }

        public void UpdateStamina() {
            if (IsStaminaDrowing()) {
                // Scaled by frame time: with drowFactor 1.5, one second of running drains 1.5
                // stamina.
                DrowStamina(drowFactor * Time.deltaTime);
            } else {
                if (_refilTimer + _refillTime < Time.time) {
                    _stamina.CurrentValue += Time.deltaTime * refillFactor;
                    OnStaminaPercentsChange?.Invoke(_stamina.Percents);
                }
            }
        }

        public static event Action<float> OnStaminaPercentsChange;
    }
}
