/*
 * Drives the player's attacks. An equipped weapon selects one of this object's AttackWeapon
 * components by attack type. Each player update refreshes the crosshair state by sphere-casting
 * along the crosshair's attack ray, and attacks when auto-attack is on. A click or auto-attack
 * must pass CanAttackBegin, the chosen attack's CanStart and a stamina cost of 7 before the attack
 * is handed to the AttackComboListener. SetWeapon must run before any attack, because
 * EquipedWeapon and GameAttackWeapon gate every attack path and hit query.
 */
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using System;
using System.Linq;
using UnityEngine;
using GALMEZA.Game.AI;
using GALMEZA.Game.Interact;
using SmartLocalization;

namespace GALMEZA.Game.Person.Attack {
    [RequireComponent(typeof(AudioSource))]
    public class PlayerAttack : SingletonMonoBehaviour<PlayerAttack> {
        [SerializeField] Animator _animator;
        public PlayerStaminaManager StaminaManager;
        public static event Action<bool> OnAutoAttackChange;
        public float BaseDamage;

        /// <summary>
        /// Set only by SetWeapon. The durability record is the database InventoryRecord whose Id
        /// equals the weapon's Id, or null while no weapon is equipped.
        /// </summary>
        public Weapon EquipedWeapon;
        public InventoryRecord EquipedWeaponDurability;
        private static bool _autoAttack;

        [SerializeField] AttackWeapon[] attacks;
        public AttackWeapon GameAttackWeapon;
        

        
        /// <summary>
        /// Resolved lazily, first on this object and then in its children, and cached once found.
        /// </summary>
        public Animator Animator {
            get {
                if (_animator == null) {
                    _animator = GetComponent<Animator>();
                }
                if (_animator == null) {
                    _animator = GetComponentInChildren<Animator>();
                }
                return _animator;
            }
        }

        /// <summary>
        /// These subscriptions pair with OnDisable, so a disabled player neither reacts to clicks
        /// nor runs the per-update attack logic.
        /// </summary>
        void OnEnable() {
            UserControl.OnClicked += OnClick;
            PlayerEquipManager.OnWeaponEquiped += SetWeapon;
            PlayerStats.OnPlayerUpdate += PlayerUpdate;
        }
        void OnDisable() {
            UserControl.OnClicked -= OnClick;
            PlayerEquipManager.OnWeaponEquiped -= SetWeapon;
            PlayerStats.OnPlayerUpdate -= PlayerUpdate;
        }

        public void SetWeapon(Weapon weapon) {
            EquipedWeapon = weapon;
            EquipedWeaponDurability = weapon == null ? null : DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(x => x.Id == weapon.Id);
            // With no weapon the previous GameAttackWeapon stays assigned, but every attack path
            // checks EquipedWeapon first.
            if(EquipedWeapon == null) {
                return;
            }
            // The first attack whose Type equals the weapon's AttackType wins, so any later attack
            // of the same type in the array is ignored.
            GameAttackWeapon = attacks.FirstOrDefault(x => x.Type == EquipedWeapon.AttackType);
            if(GameAttackWeapon == null) {
                Debug.LogError("[PlayerAttack] There is no attack for type: " + EquipedWeapon.AttackType);
                return;
            }
            GameAttackWeapon.PlayerAttack = this;
        }
        

        /// <summary>
        /// Sphere-casts on all layers up to the weapon's AttackRange and returns a hit carrying T
        /// (on the collider or a parent), skipping colliders under this player's root; hit receives
        /// that same contact. Returns null with an empty hit when no weapon is equipped or nothing
        /// matches.
        /// </summary>
        public T GetHittedAll<T>(Ray ray, out RaycastHit hit, float raduis = 0.2f, QueryTriggerInteraction qi = QueryTriggerInteraction.Ignore) where T: MonoBehaviour {
            T hitted = default(T);
            hit = new RaycastHit();
            if(EquipedWeapon == null) {
                return null;
            }
            var rays = Physics.SphereCastAll(ray, raduis, EquipedWeapon.AttackRange, ~0, qi);
            // Hits are walked nearest first and each match overwrites the previous one, so the
            // farthest match is kept. Example: matching enemies at 1 and 3 units return the one at
            // 3.
            foreach (var item in rays.OrderBy(x => x.distance)) {
                if(item.transform.root == transform.root) {
                    continue;
                }
                T result = item.collider.GetComponentInParent<T>() ?? item.collider.GetComponent<T>();

                if (result == null) {
                    continue;
                }
                hit = item;
                hitted = result;
            }
            return hitted;
        }
        

        /// <summary>
        /// Only the first sphere-cast contact counts. If it belongs to this player or carries no T,
        /// null is returned without looking further, while hit still holds that first contact.
        /// </summary>
        public T GetHitted<T>(Ray ray, out RaycastHit hit, float raduis = 0.2f, QueryTriggerInteraction qi = QueryTriggerInteraction.Ignore) where T: MonoBehaviour {
            T hitted = default(T);
            hit = new RaycastHit();
            if(EquipedWeapon == null) {
                return null;
            }
            if (Physics.SphereCast(ray, raduis, out hit, EquipedWeapon.AttackRange, ~0, qi)) {
                if(hit.transform.root == transform.root) {
                    return null;
                }
                T result = hit.collider.GetComponentInParent<T>() ?? hit.collider.GetComponent<T>();

                if (result == null) {
                    return null;
                }
                hitted = result;
            }
            return hitted;
        }

        /// <summary>
        /// Returns the equipped supply only when its attack type matches the given weapon and its
        /// inventory record has both Count and EquipedCount above zero; otherwise returns null.
        /// </summary>
        public Supply GetSupply(Weapon EquipedWeapon) {
            // Only the first equipped entry referenced as Supply is considered.
            var info = PlayerEquipManager.Instance.EquipedItems.FirstOrDefault(x => x.Key.EquipReference == EquipReference.Supply);
            var rec = info.Value;

            var supply = info.Key as Supply;
            if(supply != null && supply.AttackType == EquipedWeapon.AttackType) {
                if (rec != null && rec.Count > 0 && rec.EquipedCount > 0) {
                    return supply;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs on every PlayerStats update. It mirrors the attack's pause and break conditions
        /// into animator bools, refreshes the crosshair, and then attacks on each tick while
        /// auto-attack is on.
        /// </summary>
        void PlayerUpdate() {
            if (GameAttackWeapon) {
                Animator.SetBool("IsAttackPaused", GameAttackWeapon.PauseCondition());
                Animator.SetBool("IsAttackBreak", GameAttackWeapon.BreakCondition());
            }
            TargetExist();
            if (AutoAttack) {
                Attack();
            }
        }
        public static bool AutoAttack {
            get {
                return _autoAttack;
            }
            set {
                if(_autoAttack != value) {
                    _autoAttack = value;
                    OnAutoAttackChange?.Invoke(_autoAttack);
                }
            }
        }
        /// <summary>
        /// Hitable untamed AI gets CanAttack and a target point at its collider centre. Tamed AI
        /// gets Peace. Other hitable objects get CanAttack with Peace cleared. No hitable target
        /// clears both states and turns auto-attack off. The result reports whether the crosshair
        /// ended in CanAttack.
        /// </summary>
        public bool TargetExist() {
            if (!CrossHairUIController.Instance) {
                return false;
            }
            if(EquipedWeapon == null) {
                CrossHairUIController.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, false);
                return false;
            }

            // Without a main camera no query runs, and the method takes the no-target branch.
            var hitted = Camera.main ? GetHittedAll<EnvironmentObject>(CrossHairUIController.Instance.attackRay, out var hit, .2f, QueryTriggerInteraction.Ignore) : null;
            if (hitted && hitted.IsHitable) {
                SmartAI hittedAI = hitted as SmartAI;
                if (hittedAI) {
                    CrossHairUIController.Instance.UpdateTarget(hittedAI.RigidCollider.bounds.center);

                    if(hittedAI.SmartAiTame && hittedAI.SmartAiTame.IsTamed) {
                        CrossHairUIController.Instance.AddState(CrossHairUIController.CrossHairState.Peace, true);
                    } else {
                        CrossHairUIController.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, true);
                    }
                } else {
                    CrossHairUIController.Instance.Clear();
                    CrossHairUIController.Instance.AddState(CrossHairUIController.CrossHairState.Peace, false);
                    CrossHairUIController.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, true);
                }

            } else {
                AutoAttack = false;
                CrossHairUIController.Instance.Clear();
                CrossHairUIController.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, false);
                CrossHairUIController.Instance.AddState(CrossHairUIController.CrossHairState.Peace, false);
            }
            
            return CrossHairUIController.Instance.CurrentState == CrossHairUIController.CrossHairState.CanAttack;
        }

        public void OnClick(Vector3 pos) {
            // TargetExist runs only when the click point offers an interaction, so an interactable
            // without an attackable target takes priority over attacking.
            if (ScreenUseController.Instance.CanInteract(pos) != null && !TargetExist()) {
                Debug.Log("[PlayerAttack] Can interact");
                return;
            }
            Attack();
        }
        public static event Action<Weapon> OnAttack;
        [ContextMenu("Attack")]
        public void Attack() {
            if (CanAttackBegin()) {
                Ray ray = SingletonMonoBehaviour<CrossHairUIController>.HasInstance ? SingletonMonoBehaviour<CrossHairUIController>.Instance.attackRay : SingletonMonoBehaviour<PersonInput>.Instance._controller._firstPersonCamera.GetRay();
                // Stamina is spent last, so a failed CanStart, such as ShotAttack's missing
                // supply, costs no stamina.
                if(!GameAttackWeapon.CanStart(Animator)) {
                    return;
                }
                if(StaminaManager && !StaminaManager.TryStaminaDrow(7)) {
                    return;
                }
                OnAttack?.Invoke(EquipedWeapon);
                // The listener must receive the attack before InitializeAttack starts it.
                AnimatorListener.SetWeapon(GameAttackWeapon);
                AnimatorListener.InitializeAttack();
            }
        }

        

        public bool CanAttackBegin() {
            if (EquipedWeapon == null || GameAttackWeapon == null) {
                return false;
            }
            if(!gameObject.activeInHierarchy) {
                return false;
            }
            if(!Animator) {
                return false;
            }
            // Animator layer 2 must be in its Default state, so a new attack cannot start while
            // one is still playing on that layer.
            if(!Animator.GetCurrentAnimatorStateInfo(2).IsName("Default")) {
                return false;
            }
            
            
            
            return true;
        }

        public AttackComboListener _animatorListener;
        /// <summary>
        /// Found on this object or added on first access, so an attack always has a listener to
        /// hand off to.
        /// </summary>
        public AttackComboListener AnimatorListener {
            get {
                if(_animatorListener == null) {
                    _animatorListener = gameObject.GetComponent<AttackComboListener>();
                }
                if(_animatorListener == null) {
                    _animatorListener = gameObject.AddComponent<AttackComboListener>();
                }
                return _animatorListener;
            }
        }

        [ContextMenu("Initialize")]
        void Initialize() {
            // Editor helper that collects every AttackWeapon on this object and the local
            // Animator.
            attacks = GetComponents<AttackWeapon>();
            _animator = GetComponent<Animator>();
        }
    }

}
