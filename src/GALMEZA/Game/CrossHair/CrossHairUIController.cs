/*
 * Drives the single crosshair. Each CrossHairState maps to one bit of byteState; AddState sets or
 * clears a bit, and UpdateState takes the highest set bit as the current state and recolors the
 * crosshair and damage indicator when that state changes. The crosshair sprite follows the
 * equipped weapon's AttackType and is refreshed on weapon equip and player start. UpdateTarget
 * places the crosshair over a world point, kept inside the central part of the screen, and
 * attackRay casts from the crosshair image through the main camera.
 */
using System;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Patterns;
using GALMEZA.Game.DataBase;
using System.Collections;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Enums;
using System.Linq;
using GALMEZA.Portable.Pool;
using GALMEZA.Game.Person;

namespace GALMEZA.Game.CrossHair
{
    public class CrossHairUIController : SingletonMonoBehaviour<CrossHairUIController>
    {
        /// <summary>
        /// Links an attack type to a crosshair sprite; ChangeCrossHair uses the first entry whose
        /// type matches.
        /// </summary>
        [Serializable]
        public class PairSpriteAttackType
        {
            public Sprite sprite;
            public AttackType AttackType;
        }

        public Sprite DefaultCrossHair;
        public PairSpriteAttackType[] arrayAttackTypes;

        /// <summary>
        /// Declaration order sets priority, because UpdateState picks the highest active value.
        /// </summary>
        public enum CrossHairState
        {
            Empty,
            CanAim,
            CanAttack,
            Peace
        }

        CrossHairState _currentState;

        public CrossHairState CurrentState => _currentState;

        /// <summary>
        /// Bit i is set while state i is active; CanAim and Peace together give 2 + 8 = 10.
        /// </summary>
        public int byteState;

        [SerializeField]
        Color def;

        [SerializeField]
        Color canAttack;

        [SerializeField]
        Color peaceColor = Color.green + Color.gray;

        [SerializeField]
        Image _image;

        [SerializeField]
        Image _damageIndicator;

        [SerializeField]
        Transform root;

        public void AddState(CrossHairState ch, bool isAdd = true)
        {
            // Gives the state's bit: Empty 1, CanAim 2, CanAttack 4, Peace 8.
            byte indexChecker = (byte) Mathf.Pow(2, (int) ch);

            if (isAdd)
            {
                byteState |= indexChecker;
            }
            else
            {
                // The byte is widened to int before ~, so the mask clears only this state's bit
                // and keeps the others.
                byteState &= ~indexChecker;
            }
            UpdateState();
        }

        void UpdateState()
        {
            CrossHairState max = CrossHairState.Empty;
            System.Collections.BitArray bits = new System.Collections.BitArray(BitConverter.GetBytes(byteState));
            // Scans from the top index down, so the first set bit found is the highest active
            // state. With byteState 6 (CanAim and CanAttack) the scan stops at bit 2, giving
            // CanAttack. With no bits set, the state stays Empty.
            for (int i = bits.Length - 1; i >= 0; i--)
            {
                if (bits[i])
                {
                    max = (CrossHairState) i;
                    break;
                }
            }

            // Colors change only on a transition. CanAim has no case, so it keeps the colors of
            // the previous state.
            if (max != _currentState)
            {
                _currentState = max;
                switch (_currentState)
                {

                    case CrossHairState.Empty:
                        _image.color = def;
                        _damageIndicator.color = Color.white;
                        break;

                    case CrossHairState.CanAttack:
                        _image.color = canAttack;
                        _damageIndicator.color = canAttack;
                        break;

                    case CrossHairState.Peace:
                        _image.color = peaceColor;
                        _damageIndicator.color = peaceColor;
                        break;
                }
            }
        }

        public void Initialize() {
            ChangeCrossHair(PlayerAttack.Instance.EquipedWeapon);
            // The damage indicator stays hidden until other code enables it.
            _damageIndicator.enabled = false;
        }

        public void OnEnable()
        {
            // Recenters the crosshair before the sprite is refreshed for the current weapon.
            Clear();
            UpdateIndicator();
            PlayerStats.OnPlayerStart += UpdateIndicator;
            PlayerEquipManager.OnWeaponEquiped += ChangeCrossHair;
        }

        public void OnDisable() {
            PlayerEquipManager.OnWeaponEquiped -= ChangeCrossHair;
            PlayerStats.OnPlayerStart -= UpdateIndicator;
        }

        void UpdateIndicator() {
            // Returns early when the equip manager does not exist yet. The OnPlayerStart
            // subscription reruns this method later.
            if (!PlayerEquipManager.Instance) return;
            var key = PlayerEquipManager.Instance.EquipedItems.Keys
                .FirstOrDefault(x => x.EquipReference == EquipReference.Weapon);
            if (key != null) {
                // A key that does not cast to Weapon arrives as null, and ChangeCrossHair then
                // shows DefaultCrossHair.
                ChangeCrossHair(key as DataBase.Weapon);
            }
        }

        public void ChangeCrossHair(Weapon weapon) {
            // Every weapon change moves the crosshair to the clamped screen projection of the
            // world point (1, 1, 1).
            UpdateTarget(Vector3.one);
            if (weapon == null) {
                _image.sprite = DefaultCrossHair;
                return;
            }
            var data = arrayAttackTypes
                            .FirstOrDefault(x => x.AttackType == weapon.AttackType);
            _image.sprite = data == null ? DefaultCrossHair : data.sprite;
        }

        Ray _cachedAttackRay;
        public Ray attackRay {
            get {
                if (Camera.main == null) {
                    // A zero origin is taken to mean no ray has been computed yet, since a default
                    // Ray has a zero origin.
                    if (_cachedAttackRay.origin == Vector3.zero) {
                        Debug.LogError("[CrossHair] : Ray Not Found!");
                    }
                    return _cachedAttackRay;
                }
                // Each read with a camera present refreshes the cache, using the image's position
                // as the screen point.
                return _cachedAttackRay = Camera.main.ScreenPointToRay(_image.transform.position);
            }
        }

        Vector3 clampedPos;

        public void UpdateTarget(Vector3 position)
        {
            root.position = Camera.main.WorldToScreenPoint(position);
            // Keeps the crosshair within 20% to 80% of each screen axis; on a 1920-wide screen, x
            // stays between 384 and 1536.
            clampedPos.x = Mathf.Clamp(root.position.x, 0.2f * Screen.width, 0.8f * Screen.width);
            clampedPos.y = Mathf.Clamp(root.position.y, 0.2f * Screen.height, 0.8f * Screen.height);
            clampedPos.z = root.position.z;
            root.position = clampedPos;
        }

		public void Clear() {
            // Moves the crosshair root to its parent's origin.
            root.localPosition = Vector3.zero;
        }
    }
}
