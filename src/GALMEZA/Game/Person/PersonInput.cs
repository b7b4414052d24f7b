/*
 * Per-frame player input hub and save hook. LateUpdate reads the movement and look axes from
 * CnInputManager, scales them, decides whether a forced Swim state applies, and passes the result
 * to PersonController.Move and LookDelta. UI events for run, crouch and jump change _moveState and
 * ForceState between frames, and Move receives ForceState unless it is None, otherwise _moveState.
 * The class also saves and restores the player's position and rotation through SaveController and
 * keeps look sensitivity in step with the settings.
 */
using CnControls;
using GALMEZA.Game.Environment;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    public class PersonInput : SingletonMonoBehaviour<PersonInput>, ISaveObject
    {
        [Header("Look")]
        public string LookAxisX = "Screen Touch X";

        public string LookAxisY = "Screen Touch Y";

        /// <summary>
        /// Vector3(x = deltaX, y = deltaY).
        /// </summary>
        public Vector3 Look = Vector3.zero;

        /// <summary>
        /// Base state chosen by the run and crouch buttons; Move uses it whenever ForceState is
        /// None.
        /// </summary>
        [SerializeField] public PersonInput.PersonMoveState _moveState;

        /// <summary>
        /// An overriding state such as Jump or Swim; None means no override.
        /// </summary>
        [SerializeField] public PersonInput.PersonMoveState _forceState = PersonMoveState.None;

        [SerializeField]
        public PersonController _controller;
        public int AdditiveSensitivity;
        public int BaseSensitivity = 10;
        #region Axisses

        public float HorizontalInput { get; private set; }

        public float VerticalInput { get; private set; }

        #endregion

        [SerializeField] 
        public PersonMoveState ForceState
        {
            get
            {
                return _forceState;
            }
            set
            {
                _forceState = value;
            }
        }           

        [ContextMenu("Init")]
        private void Reset()
        {
            _controller = GetComponent<PersonController>();
        }

        public void OnEnable()
        {
            // Every subscription made here is removed in OnDisable, so a disabled player gets no
            // UI, save or loading events.
            LocationManager_v2.OnLoadingStateChanged += FallDefence;

            PlayerControllsUIController.OnSetRun += ListenRunState;
            PlayerControllsUIController.OnSetCrouch += ListenCrouchState;
            PlayerControllsUIController.OnJump += ListenJumpState;

            SaveController.OnLoad += OnLoadHandler;
            SaveController.OnSave += OnSaveHandler;
            SettingsController.OnSensitivityChange += ChangeSensitivity;

            // Copies the current settings value on enable when a settings instance exists.
            // Otherwise AdditiveSensitivity keeps its value until OnSensitivityChange fires.
            if (SettingsController.HasInstance)
            {   
                AdditiveSensitivity = SettingsController.Instance.SettingsDefault.Sensitivity;
            }

            PlayerCanvasUIController.OnActivateInventory += SetActiveHandsIk;
        }

        public void OnDisable()
        {
            LocationManager_v2.OnLoadingStateChanged -= FallDefence;

            PlayerControllsUIController.OnSetRun -= ListenRunState;
            PlayerControllsUIController.OnSetCrouch -= ListenCrouchState;
            PlayerControllsUIController.OnJump -= ListenJumpState;

            SaveController.OnLoad -= OnLoadHandler;
            SaveController.OnSave -= OnSaveHandler;
            SettingsController.OnSensitivityChange -= ChangeSensitivity;
            PlayerCanvasUIController.OnActivateInventory -= SetActiveHandsIk;
        }

        public void SetActiveHandsIk(bool state)
        {
            // Hands IK is off while the inventory is shown and on again when it is hidden.
            _controller.DoHandsIk = !state;
        }

        private void FallDefence(bool state)
        {
            // Cc is turned off while the loading flag is true and on again when it is false.
            _controller.Cc.enabled = !state;
        }

        public float LookSensitivity
        {
            get { return BaseSensitivity + AdditiveSensitivity; }
        }

        public void ChangeSensitivity(int val)
        {
            AdditiveSensitivity = val;
        }
        
        private void ListenRunState(bool state)
        {
            // Leaving crouch goes through ListenCrouchState(false), which clears invisibility and
            // the stealth volume and sets _moveState to Run before the line below picks Run or
            // Walk.
            if (_moveState == PersonMoveState.Crouch)
            {
                ListenCrouchState(false);
            }
            
            // From Lay, Dead, Jump, Swim or None, the run button leaves _moveState unchanged.
            if (_moveState == PersonMoveState.Walk || _moveState == PersonMoveState.Run || _moveState == PersonMoveState.Crouch)
            {
                _moveState = state ? PersonMoveState.Run : PersonMoveState.Walk;
            }
        }
        
        private void ListenCrouchState(bool state)
        {
            if (PlayerStats.Instance)
            {
                PlayerStats.Instance.Invisibility = state ? 1 : 0;
            }
            
            PostProcessManager.Instance._stealthVolume.enabled = state;
            
            if (_moveState == PersonMoveState.Walk || _moveState == PersonMoveState.Run || _moveState == PersonMoveState.Crouch)
            {
                // Turning crouch off returns to Run, not Walk.
                _moveState = state ? PersonMoveState.Crouch : PersonMoveState.Run;
            }
        }

        private void ListenJumpState(bool state)
        {
            // The enum order puts every state except Swim at or below Jump, so a jump press is
            // ignored while swimming.
            if (ForceState <= PersonMoveState.Jump)
            {
                if (state)
                {
                    ForceState = PersonMoveState.Jump;
                }
                else
                {
                    if (ForceState == PersonMoveState.Jump )
                    {
                        ForceState = PersonMoveState.None;
                    }
                }
            }
            
        }

        public void OnSaveHandler(int id)
        {
            // Stored as Vector3.ToString text under fixed keys for each save slot id.
            SaveController.WriteKey("PlayerPosition", transform.position.ToString(), id);
            SaveController.WriteKey("PlayerRotation", transform.eulerAngles.ToString(), id);
        }

        public void OnLoadHandler(int id)
        {
            Vector3 position = SaveController.GetKey("PlayerPosition", id).ToVector(Vector3.zero);
            // A zero result counts as no saved value, so a position exactly at the origin or a
            // zero rotation is not restored.
            if (position != Vector3.zero)
            {
                transform.position = position;
            }

            Vector3 rotation = SaveController.GetKey("PlayerRotation", id).ToVector(Vector3.zero);
            if (rotation != Vector3.zero)
            {
                transform.eulerAngles = rotation;
            }
        }
        #region calculations

        private void LateUpdate()
        {
            if (!_controller)
            {
                return;
            }
            
            // Axes are doubled and clamped, so half deflection already gives full input; for
            // example, 0.3 becomes 0.6 and 0.7 becomes 1.
            HorizontalInput = Mathf.Clamp(CnInputManager.GetAxis("Horizontal") * 2.0f, -1f, 1f);
            VerticalInput = Mathf.Clamp(CnInputManager.GetAxis("Vertical") * 2.0f, -1f, 1f);
            
            // Look is scaled by frame time, so axis 2, sensitivity 15 and a 0.02 s frame give 0.6.
            Look.x = CnInputManager.GetAxis(LookAxisX) * LookSensitivity * Time.deltaTime;
            Look.y = CnInputManager.GetAxis(LookAxisY) * LookSensitivity * Time.deltaTime;

            // Swim is checked only when there is no override or the override is Walk or above;
            // Dead, Lay and Crouch overrides are left alone.
            if (ForceState >= PersonMoveState.Walk || ForceState == PersonMoveState.None)
            {
                // The player counts as swimming while the camera is below water level plus
                // swimOffset.
                if (_controller._firstPersonCamera.Camera.transform.position.y < _controller._swiming.WaterLevel.y
                                                                               + _controller._swiming.swimOffset)
                {
                    ForceState = PersonMoveState.Swim;   
                }
                else
                {
                    // Leaving the water clears only a Swim override, so a Jump override survives.
                    if (ForceState == PersonMoveState.Swim)
                    {
                        ForceState = PersonMoveState.None;
                    }
                }  
            }
            
             _controller.Move(HorizontalInput, VerticalInput, ForceState != PersonMoveState.None ? ForceState : _moveState );
             _controller.LookDelta(Look.x, Look.y);
        }
        #endregion

        public enum PersonMoveState
        {
            /// <summary>
            /// The values are ordered so that comparisons such as &lt;= Jump and &gt;= Walk select
            /// groups of states, with None below all the others.
            /// </summary>
            None = -10,
            Dead = -3,
            Lay = -2,
            Crouch = -1,
            Walk = 0,
            Run = 1,
            Jump = 2,
            Swim = 3
        }
    }
}
