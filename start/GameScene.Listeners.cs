using System;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Helper;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable;
using GALMEZA.Reusable.Scriptable;
using GALMEZA.Services.Analytics;
using GALMEZA.Services.Billings;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>The tutorial's messages, one per step.</summary>
        static readonly (HelperMessageType, string)[] HelperMessages =
        {
            (HelperMessageType.TutorialPhase1, "Hold the stick to walk"),
            (HelperMessageType.TutorialPhase2, "Swipe the screen to look around"),
            (HelperMessageType.PlayerHasItemToEquip, "Tap the item to equip it"),
            (HelperMessageType.OpenGameMenu, "Craft, build and sail from the menu")
        };

        /// <summary>
        /// The game-event analytics listener, the balance loader, billing with its purchase listener,
        /// the sound manager with the ambient and additive machines (two sources each, a clip per
        /// zone state), and the tutorial helper with its message panel under the UI root.
        /// </summary>
        static void BuildListeners(Func<string, GameObject> root)
        {
            root("AnalyticsListener").AddComponent<AnalyticsListener>();
            root("BalanceLoader").AddComponent<BalanceLoader>();
            var billing = root("Billing");
            billing.AddComponent<BillingManager>();
            billing.AddComponent<InAppListener>();

            var sound = root("GameSoundManager").AddComponent<GameSoundManager>();
            sound.AmbientStateMachine = SoundMachine(sound.transform, "Ambient", "Surf", "Drips");
            sound.AdditiveStateMachine = SoundMachine(sound.transform, "Additive", "Gulls", "Bats");

            var helper = root("HelperController").AddComponent<HelperController>();
            var ui = Child(UI.transform, "Helper").AddComponent<HelperUIController>();
            ui.Canvas = ui.gameObject.AddComponent<Canvas>();
            ui.Panel = Child(ui.transform, "Panel");
            ui.Panel.SetActive(false);
            ui.MessageText = Child(ui.Panel.transform, "Message").AddComponent<Text>();
            ui.OptionalBlock = Child(ui.Panel.transform, "Block");
            ui.OptionalBlock.AddComponent<Button>().onClick.AddListener(ui.HideMessage);
            ui.OptionalBlock.AddComponent<GameButton>();
            ui.HighlightBG = Child(ui.transform, "Highlight").transform;
            ui.GestureRoot = Child(ui.transform, "Gesture").transform;
            helper.UIController = ui;
            // The inventory's item list, reachable from the UI root as the helper looks for it; the
            // holder is switched with the player canvas's screens, the list stays in its menu.
            var player = (UIControllerParent)UI.GetComponent<GameUIManager>().UIControllers[1];
            var lists = Child(player.transform, "Lists").AddComponent<UIControllerParent>();
            lists.gameObject.SetActive(false);
            lists.UIControllers = new UIController[] { player.GetComponentInChildren<InventoryUIController>(true) };
            player.UIControllers = player.UIControllers.Append(lists).ToArray();
            Set(helper, "_messages", Array.ConvertAll(HelperMessages, m => new HelperMessageData { Type = m.Item1, Message = m.Item2 }));
            // Loaded first in the scene, so the HUD's report at its activation finds this helper.
            helper.gameObject.SetActive(true);
        }

        /// <summary>A machine with sources A and B, playing the first clip in the Beach zone and the second in the Cave.</summary>
        static SoundStateMachine SoundMachine(Transform parent, string name, string beach, string cave)
        {
            var go = Child(parent, name);
            var machine = go.AddComponent<SoundStateMachine>();
            machine.ActiveAudioSource = Child(go.transform, "A").AddComponent<AudioSource>();
            machine.LastAudioSource = Child(go.transform, "B").AddComponent<AudioSource>();
            PairStateSound Pair(AmbientSoundState state, string clip)
            {
                var audio = ScriptableObject.CreateInstance<FadingAudioEvent>();
                audio.clips = new[] { new AudioClip { name = clip } };
                audio.Volume = new RangedFloat(0.8f, 0.8f);
                return new PairStateSound { state = state, AudioEvent = audio };
            }
            Set(machine, "possibleStates", new[] { Pair(AmbientSoundState.Beach, beach), Pair(AmbientSoundState.Cave, cave) });
            return machine;
        }
    }
}
