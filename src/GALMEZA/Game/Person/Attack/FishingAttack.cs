/*
 * Fishing rod. The attack peak throws a pooled cork and waits until the cork reports what it
 * landed on, and landing on an object tagged Water starts FishingSystem. _corkFlying holds the
 * running throw coroutine and, together with FishingSystem.IsActive, drives PauseCondition. OnEnd
 * runs from the attack end or from FishingSystem.OnFishingBreak; it returns the cork to the pool
 * and wears the rod. While a cork exists, Update draws the line from the cork to the rod tip.
 */
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Game.Fishing;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    public class FishingAttack : AttackWeapon
    {
        [Header("Префаб поплавка:")] [SerializeField]
        private GameObject _corkPrefab;

        [SerializeField] private Transform _fishingRodSpawnDot;
        /// <summary>
        /// One cork is reused between throws until DespawnCork returns it to the pool.
        /// </summary>
        private ArrowScript _cork = null;
        private Transform _bendTransform;
        [Header("Сегменты удочки (гнущиеся):"), SerializeField]
        private int _bendBones = 4;
        public override Enums.AttackType Type
        {
            get { return Enums.AttackType.Fishing; }
        }

        public override bool CanStart(Animator Animator)
        {
            var flag = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon) != null;
            if (!flag)
            {   
                TipsManager.Instance.AddTip("Wrong Supply Equiped.", 3f);
            } 
            return flag;
        }

        public override bool PauseCondition()
        {
            // True during a throw and for as long as a fishing session is active.
            return _corkFlying != null || FishingSystem.Instance.IsActive;
        }

        public override void OnPeak(Ray ray)
        {
            Debug.Log("Fishing OnPeak");
            // Kept in a field so PauseCondition can see that a throw is in progress.
            _corkFlying = CorkFlying();
            StartCoroutine(_corkFlying);
        }

        public override void OnEnd()
        {
            Debug.Log("Fishing OnEnd");
            DespawnCork();
            
            // Durability is spent on every end, a fishing break included.
            PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
        }

        public IEnumerator _corkFlying;
        public DropBase WaterFound;
        public bool Processed;

        public IEnumerator CorkFlying()
        {
            // Cleared first so a result left from an earlier throw does not end this wait.
            Processed = false;
            
            if (_cork == null)
            {
                _cork = CorkCreating();
            }
            
            BendFunc(1);
            
            _cork.Initialize(5f, 0.15f);
            // ProcessThrow is passed as the callback, and the loop below waits until it sets
            // Processed.
            _cork.StartThrow(PlayerAttack.transform.forward, (1 << 4) | (1 << 31), ProcessThrow);

            BendFunc(0);
            
            while (!Processed)
            {
                yield return null;
            }
            
            if (WaterFound != null)
            {
                Singleton<FishingSystem>.Instance.StartFishing();
            }

            // Cleared at the end, so PauseCondition then depends only on FishingSystem.IsActive.
            _corkFlying = null;
        }

        private void OnEnable()
        {
            // A fishing break ends the attack through the same OnEnd that the attack end uses.
            FishingSystem.OnFishingBreak += OnEnd;
        }
        
        private void OnDisable()
        {
            FishingSystem.OnFishingBreak -= OnEnd;
        }
        
        private void Update()
        {
            if (_cork)
            {
                _cork.LineSetActive(new []
                {
                    _cork.transform.position,
                    _fishingRodSpawnDot.position
                });   
            }
        }

        public void ProcessThrow(Transform catchedTransform)
        {
            Processed = true;
            Debug.Log("ProcessThrow" + catchedTransform.gameObject.name);
            // Only a Water tag counts. Any other hit leaves WaterFound null, so no fishing starts.
            if (catchedTransform.CompareTag("Water"))
            {
                WaterFound = catchedTransform.GetComponent<DropBase>();
            }
            else
            {
                WaterFound = null;
            }
        }

        private ArrowScript CorkCreating()
        {
            if (!_corkPrefab)
            {
                return null;
            }

            ArrowScript arrowScript = SmartPool.Instance.Spawn(_corkPrefab).GetComponent<ArrowScript>();
            arrowScript.transform.position = _fishingRodSpawnDot.position;
            // Unparented so the cork moves in world space independently of the rod.
            arrowScript.transform.parent = null;
            return arrowScript;
        }

        private void DespawnCork()
        {
            if (!_cork)
            {
                return;
            }
                
            SmartPool.Instance.Despawn(_cork.gameObject);
            _cork = null;
        }

        /// <summary>
        /// Sets the rotation on _bendBones transforms up the parent chain from _bendTransform, or up
        /// to the top of a shorter chain, so every call bends the same bones.
        /// </summary>
        private void BendFunc(float bendForce)
        {
            if (!_bendTransform)
            {
                return;
            }
            
            var bone = _bendTransform;
            for (int i = 0; i < _bendBones && bone; i++)
            {
                // Sets the z angle to bendForce degrees and zeroes x and y, so a value of 1 gives
                // (0, 0, 1).
                bone.localEulerAngles = Vector3.forward * bendForce; 
                bone = bone.parent;
            }
        }
    }
}
