/*
 * Runs one fishing session as a chain of coroutines. StartFishing waits a random time from the
 * wait range, then a pull phase counts down a random 60–70 seconds and ends as a success. If the
 * player presses pull first, the countdown stops and a swipe contest against a fish picked from
 * fishTypes decides the result. Each phase is held in its own field, so starting a phase twice
 * does nothing, and IsActive is true while any field is set. EndFishing calls Break to stop every
 * phase and clear the fields, raises OnFinishFishing, and on success adds one Fish record to the
 * inventory.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CnControls;
using SA.iOS.GameKit;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable;
using GALMEZA.Services.Analytics;
using static ArraysExtensions;

namespace GALMEZA.Game.Fishing
{
    public class FishingSystem : Singleton<FishingSystem>
    {
        public FishingUIController UiController;

        /// <summary>
        /// PlayerPrefs key whose presence alone makes IsTutorial true.
        /// </summary>
        public const string FISH_EDU_KEY = "fedu";

        private IEnumerator _waitForFish;
        private IEnumerator _pull;
        private IEnumerator _swipe;

        [Range(0, 1)]
        [SerializeField]
        float _chanseToLoseHook = 0.3f;

        [Serializable]
        public struct FishType
        {
            [Header("Имя рыбы:")]
            public string fishName;
            [Header("Масса рыбы:")]
            public int fishMass;
            [Header("Скорость рыбы:")]
            public float fishSpeed;

            public FishType(string name, int mass, float speed)
            {
                fishName = name;
                fishMass = mass;
                fishSpeed = speed;
            }
        }

        public static event Action<bool> OnFinishFishing;
        public static event Action OnFishingBreak;

        /// <summary>
        /// fishSpeed is how many gauge units per second the fish pulls toward the losing side
        /// during Swipe.
        /// </summary>
        [Header("Варианты рыб:")]
        [SerializeField]
        FishType[] fishTypes = new FishType[]
        {
            new FishType("Smallest", 1, 4f),
            new FishType("Small", 2, 7f),
            new FishType("Middle", 3, 10f),
            new FishType("Big", 4, 16f),
            new FishType("Huge", 5, 22f)
        };

        [Header("Обучающие подсказки")]
        [SerializeField]
        private static readonly string[] eduStrings = new[]
        {
            "Wait for a bite",
            "Biting, hooking",
            "Caught now pull",
            "fish caught"
        };

        /// <summary>
        /// Multiplier applied to the swipe axis before it is added to the player's side of the
        /// gauge.
        /// </summary>
        [Header("Чувствительность свайпа:")]
        [SerializeField]
        float swipeSens = 10f;

        [Header("Сила изгиба удочки:")]
        [SerializeField]
        float bendForce = 1f;


        /// <summary>
        /// True whenever the key exists, whatever value is stored. Setting true stores 1, and
        /// setting false deletes the key.
        /// </summary>
        public bool IsTutorial
        {
            get { return PlayerPrefs.HasKey(FISH_EDU_KEY); }
            set
            {
                if (value)
                    PlayerPrefs.SetFloat(FISH_EDU_KEY, 1f);
                else
                    PlayerPrefs.DeleteKey(FISH_EDU_KEY);
            }
        }

        [SerializeField]
        RangedFloat _waitRange = new RangedFloat(10f, 20f);
        RangedFloat _pullRange = new RangedFloat(60f, 70f);

        public void StartFishing()
        {
            if (_waitForFish == null)
            {
                _waitForFish = WaitForFish();
                StartCoroutine(_waitForFish);
            }
        }

        private IEnumerator WaitForFish()
        {
            // Shows the fishing screen with the waiting title, then passes null as its active
            // child controller.
            GameUIManager.Instance
                .SetActiveController<FishingUIController>(true)
                .SetTitle("Wait for the bite.")
                .SetActiveController((UIController)null);
            AnalyticsService.SendEvent("System", "Fishing", "Start");
            var random = _waitRange.RandomValue;
            Debug.Log("Fishing wait: " + random);
            yield return new WaitForSeconds(random);
            StartPull();
        }

        void StartPull()
        {
            if (_pull == null)
            {
                _pull = Pull();
                StartCoroutine(_pull);
            }
        }

        /// <summary>
        /// Counts the random duration down by frame time. Running out calls EndFishing(true), so a
        /// timeout counts as a catch.
        /// </summary>
        IEnumerator Pull()
        {
            UiController = GameUIManager.Instance.SetActiveController<FishingUIController>(true);
            UiController.SetActiveController<FishingPullUIController>(true);
            UiController.SetTitle("Fishing will end automatically in a minute.");
            var pullRandom = _pullRange.RandomValue;
            while (pullRandom > 0)
            {
                yield return null;
                pullRandom -= Time.deltaTime;
            }
            EndFishing(true);
        }

        /// <summary>
        /// Ignored until the pull phase has started. _pull stays set after the stop, and
        /// StartSwipe's own guard makes repeated presses start only one contest.
        /// </summary>
        public void PullBtn()
        {
            if (_pull == null)
                return;
            StopCoroutine(_pull);
            StartSwipe();
        }

        void StartSwipe()
        {
            if (_swipe == null)
            {
                _swipe = Swipe();
                StartCoroutine(_swipe);
            }
        }

        /// <summary>
        /// The gauge is fishAxis + inputAxis and the loop ends once its size reaches 30. Input only
        /// grows, since absolute values are added, and the fish only pulls down. inputAxis is
        /// cumulative, so after the first swipe the fish pulls at full speed. For example, "Huge"
        /// (speed 22) with no swipe drifts 4.4 per second and reaches -30 in about 6.8 seconds.
        /// SetFill maps -30..30 to 0..1, so a gauge of 0 shows half full.
        /// </summary>
        IEnumerator Swipe()
        {
            FishingSwipeUIController swipeUI = GameUIManager.Instance
                .SetActiveController<FishingUIController>(true)
                .SetActiveController<FishingSwipeUIController>(true);

            float fishAxis = 0;
            float inputAxis = 0;
            FishType currentFish = fishTypes.PeekRandom();
            while (Mathf.Abs(fishAxis + inputAxis) < 30f)
            {
                yield return null;
                inputAxis += Mathf.Abs(CnInputManager.GetAxis("Fishing Touch Y") * swipeSens * Time.deltaTime);
                if (inputAxis == 0)
                    fishAxis -= Time.deltaTime * currentFish.fishSpeed / 5f;
                else
                    fishAxis -= Time.deltaTime * currentFish.fishSpeed;
                swipeUI.SetFill((fishAxis + inputAxis + 30f) / 60f);
            }

            // Success only when the loop ended on the positive side, at +30.
            EndFishing(fishAxis + inputAxis > 0);
        }

        /// <summary>
        /// Break runs first, so OnFishingBreak fires and the game canvas is shown before
        /// OnFinishFishing is raised.
        /// </summary>
        private void EndFishing(bool state)
        {
            Break();
            AnalyticsService.SendEvent("Game", "Fishing", state.ToString(), GA_ContentGroup.None);
            if (OnFinishFishing != null)
                OnFinishFishing(state);

            if (state)
            {
                var records = new List<InventoryRecord>()
                {
                    new InventoryRecord()
                    {
                        Count = 1,
                        Id = DataBaseManager.NameToId("Fish"),
                        Name = "Fish"
                    }
                };
                Singleton<DataBaseManager>.Instance.AddInventoryRecords(records);
            }
        }

        public bool IsActive
        {
            get { return _waitForFish != null || _pull != null || _swipe != null; }
        }

        /// <summary>
        /// Called from the cancel button and from EndFishing. Even with no phase running, it still
        /// raises OnFishingBreak and switches to the game canvas.
        /// </summary>
        public void Break()
        {
            if (OnFishingBreak != null)
                OnFishingBreak();
            GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
            if (_waitForFish != null)
            {
                StopCoroutine(_waitForFish);
                _waitForFish = null;
            }
            if (_pull != null)
            {
                StopCoroutine(_pull);
                _pull = null;
            }
            if (_swipe != null)
            {
                StopCoroutine(_swipe);
                _swipe = null;
            }
        }
    }
}
