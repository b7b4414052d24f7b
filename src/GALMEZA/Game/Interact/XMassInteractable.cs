/*
 * Runs a festive tree that plays audio when used and, on first use, starts a 24-hour countdown
 * saved in SaveController under XMAS_KEY plus the InstanceSave handler id. While that key exists
 * the tree counts as growing. Each PlayerStats.OnPlayerUpdate then refreshes a pooled world-space
 * canvas with the remaining time and a fill, and a material overlay is lerped toward 10. When time
 * runs out, the key is deleted, the overlay lerps back to 0 and the sibling DropBase is made
 * pickable without being destroyed. Loading a save with the key present restores the canvas and
 * overlay.
 */
using GALMEZA.Base.Sound;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.Analytics;
using GALMEZA.Reusable.Scriptable;
using System;
using System.Collections;
using UnityEngine;

namespace GALMEZA.Game.Interact
{
    public class XMassInteractable : InteractableBase
    {

        public AudioSource _source;
        public AudioEvent _AudioEvent;

        public Material MaterialLerp;
        /// <summary>
        /// Holds the running LerpTo coroutine so Lerp can stop it before starting another.
        /// </summary>
        public IEnumerator _lerpTo;

        public AudioSource Source
        {
            get
            {
                if(_source == null)
                {
                    _source = GetComponent<AudioSource>();
                }
                if (_source == null)
                {
                    _source = gameObject.AddComponent<AudioSource>();
                }
                return _source;
            }
        }

        public DropBase _dropBase;

        public GameObject worldTimeCanvas;
        [SerializeField]
        SimpleWorldCanvas _canvas;

        public const string XMAS_KEY = "XMAS_TREE_TIME";
        public DateTime _growTime;

        public override IconPath IconName => IconPath.XMass;

        /// <summary>
        /// Only the getter is overridden, so assignments fall through to the base setter, which
        /// ignores them.
        /// </summary>
        public override bool IsActive => gameObject.activeInHierarchy;

        public override float InteractTime => 0.25f;


        /// <summary>
        /// Acts as a toggle on the audio. A use while it plays stops it; otherwise the countdown
        /// starts if none is saved and the AudioEvent plays.
        /// </summary>
        public override void Use()
        {
            if (Source.isPlaying)
            {
                Source.Stop();
            }
            else
            {
                if (!IsGrowing)
                {
                    InitializeProcess();
                }

                if (_AudioEvent != null)
                {
                    _AudioEvent.Play(Source);
                }
            }
        }

        public void Lerp(float value)
        {
            if(_lerpTo != null)
            {
                StopCoroutine(_lerpTo);
            }

            _lerpTo = LerpTo(value);
            StartCoroutine(_lerpTo);
        }

        /// <summary>
        /// Each frame moves the y of _OverlayDirection by the fraction deltaTime/60 of the
        /// remaining gap, stopping within 0.1 of the target. Example: going from 0 to 10, the gap
        /// shrinks by a factor of (1 - dt/60) per frame. Reaching 9.9 therefore takes about
        /// 60·ln(100) ≈ 276 seconds at any frame rate.
        /// </summary>
        public IEnumerator LerpTo(float value)
        {
            Debug.Log("Lerp started: " + value);

            var tmp = MaterialLerp.GetVector("_OverlayDirection");
            while(Math.Abs(tmp.y - value) > 0.1f)
            {
                tmp.y = Mathf.Lerp(tmp.y, value, Time.deltaTime / 60f );
                MaterialLerp.SetVector("_OverlayDirection", tmp);
                yield return null;
            }

            Debug.Log("Lerp finished: " + value);
        }


        [SerializeField]
        InstanceSave _instanceSave;

        public const float WAIT_HOURS = 24;


        public DropBase DropBase
        {
            get
            {
                if (_dropBase == null)
                {
                    _dropBase = GetComponent<DropBase>();
                }
                if (_dropBase == null)
                {
                    _dropBase = gameObject.AddComponent<DropBase>();
                }
                return _dropBase;
            }
        }
        public void InitializeProcess()
        {
            Debug.Log("InitializeFarm");
            InitializePlant();
            SetTime();
        }

        /// <summary>
        /// Subscribing here and removing in OnDisable keeps UpdateProgress running only while the
        /// object is enabled.
        /// </summary>
        public void OnEnable()
        {
            PlayerStats.OnPlayerUpdate += UpdateProgress;
            Patterns.Base.SetLayer(gameObject, 29);
        }

        public void Start()
        {
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();
            CheckSavedData();
        }

        /// <summary>
        /// A use of the DropBase clears IsPickupAble while DontDestroyOnUse stays set. This then
        /// reports the pickup and clears the saved countdown and canvas.
        /// </summary>
        public override void OnStateEnter()
        {
            if (DropBase.DontDestroyOnUse && !DropBase.IsPickupAble)
            {
                AnalyticsService.SendEvent("Farm", "Pickuped");
                Delete();
            }
        }

        public void OnDisable()
        {
            PlayerStats.OnPlayerUpdate -= UpdateProgress;
        }

        public void SetTime()
        {
            
            // The GrowTime setter persists the deadline, which also makes IsGrowing true from now
            // on.
            GrowTime = TimeManager.CurrentDateTime.AddHours(WAIT_HOURS);
        }

        /// <summary>
        /// Checks the serialized field rather than the property, so without an assigned
        /// InstanceSave nothing is restored and no component is added.
        /// </summary>
        public void CheckSavedData()
        {
            if (_instanceSave && IsGrowing)
            {
                Lerp(10f);
                InitializePlant();


            }
        }

        /// <summary>
        /// Spawns the countdown canvas from the pool only once, parents it under this object and
        /// points it at the main camera. Later calls just show it again.
        /// </summary>
        public void InitializePlant()
        {

            if (_canvas == null)
            {
                var g = SmartPool.Instance.Spawn(worldTimeCanvas, transform.position, Quaternion.identity);
                g.transform.SetParent(transform);
                _canvas = g.GetComponent<SimpleWorldCanvas>();
                _canvas.Init(Camera.main);
            }
            _canvas.gameObject.SetActive(true);
        }

        public void UpdateProgress()
        {
            if (IsGrowing)
            {
                // Example: with 6 hours left, span is 21600 seconds. The text shows the part
                // before the first '.', such as 05:59:59, and the fill is 1 - 21600/86400 = 0.75.
                var span = GrowTime - TimeManager.CurrentDateTime;

                if (span.TotalSeconds > 0)
                {


                    var str = span.ToString().Split('.')[0];
                    _canvas.SetText(str);
                    _canvas.SetFill(1f - (float)span.TotalSeconds / (3600f * WAIT_HOURS));
                }
                else if(IsGrowing)
                {
                    // Runs once per growth, because Delete removes the key and IsGrowing is false
                    // on the next update. The empty name makes DropBase take its source from the
                    // GameObject name.
                    if (!DropBase.IsPickupAble)
                    {
                        Lerp(0f);
                        Delete();
                        DropBase.Initialize(string.Empty, true);
                    }
                    DropBase.DontDestroyOnUse = true;
                    DropBase.IsPickupAble = true;
                }
            }
        }

        /// <summary>
        /// The deadline is stored as DateTime.ToString text and read back with DateTime.Parse. The
        /// cached value is used unless it is still default.
        /// </summary>
        public DateTime GrowTime
        {
            get
            {
                if (_growTime == default(DateTime))
                {
                    _growTime = DateTime.Parse(SaveController.GetKey<string>(XMAS_KEY + _instanceSave.HandlerId, SaveController.GlobalSaveId));
                }

                return _growTime;
            }
            set
            {
                _growTime = value;
                SaveController.WriteKey(XMAS_KEY + InstanceSave.HandlerId, value.ToString(), SaveController.GlobalSaveId);
            }
        }



        /// <summary>
        /// Growing means only that the per-instance key exists in the global save.
        /// </summary>
        public bool IsGrowing
        {
            get
            {
                return SaveController.HasKey(XMAS_KEY + InstanceSave.HandlerId ,SaveController.GlobalSaveId);
            }
        }


        /// <summary>
        /// Hides the canvas and removes the key, which ends IsGrowing.
        /// </summary>
        void Delete()
        {
            if (_canvas)
            {
                _canvas.gameObject.SetActive(false);
            }
            SaveController.DeleteKey(XMAS_KEY + InstanceSave.HandlerId, SaveController.GlobalSaveId);
        }


        public InstanceSave InstanceSave
        {
            get
            {
                if (_instanceSave == null)
                {
                    _instanceSave = GetComponent<InstanceSave>();
                }
                if (_instanceSave == null)
                {
                    _instanceSave = gameObject.AddComponent<InstanceSave>();
                }
                return _instanceSave;
            }
        }

    }

}
