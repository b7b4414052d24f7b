using System;
using CnControls;
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.AnimatorEvents;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Craft = GALMEZA.Game.Craft;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>The player's root object.</summary>
        public static GameObject Player;

        /// <summary>The UI root, which holds the GameUIManager; its first controller is the game canvas, the second the player canvas.</summary>
        public static GameObject UI;

        /// <summary>
        /// The game core: the scene's managers, the player with its camera, and the UI root with
        /// the game canvas (HUD, controls, crosshair, target info) and the player canvas, whose
        /// screens the UI's builder adds; the Items tools and a boulder to hit.
        /// </summary>
        static void BuildCore(Func<string, GameObject> root, Transform canvas)
        {
            var prefabs = new GameObject("CorePrefabs");
            prefabs.SetActive(false);

            root("DataBaseManager").AddComponent<DataBaseManager>();
            root("CraftManager").AddComponent<Craft.CraftManager>();
            root("EnvironmentManager").AddComponent<EnvironmentManager>();
            root("ScreenUseController").AddComponent<ScreenUseController>();
            var stealth = root("PostProcessManager");
            var volume = stealth.AddComponent<PostProcessVolume>();
            volume.enabled = false;
            stealth.AddComponent<PostProcessManager>()._stealthVolume = volume;

            var spawn = root("SpawnPoint");
            spawn.transform.position = new Vector3(0, 1, 0);
            spawn.AddComponent<PlayerSpawn>();
            BuildPlayer(root, spawn.transform);
            // The interactables near the player are found around its feet, 1 below its root.
            var trigger = Child(Player.transform, "InteractionTrigger");
            trigger.transform.localPosition = new Vector3(0, -1, 0);
            trigger.AddComponent<InteractionTrigger>();
            BuildUI(root, prefabs.transform);
            root("Items").AddComponent<Items>();

            // A rock in reach in front of the player, to hit.
            var rock = root("Boulder");
            rock.transform.position = new Vector3(0, 1.5f, 2.5f);
            rock.transform.localScale = new Vector3(1, 3, 1);
            rock.AddComponent<BoxCollider>();
            Set(rock.AddComponent<EnvironmentObject>(), "_sourceName", "Rock");
        }

        /// <summary>
        /// The player: its character controller and animator (the attack layer 2 in "Default"),
        /// the camera at eye height with the hand holding the weapon models, and the components
        /// of stats, stamina, level, equipment and attack, wired to each other.
        /// </summary>
        static void BuildPlayer(Func<string, GameObject> root, Transform spawn)
        {
            Player = root("Player");
            Player.tag = "Player";
            Player.transform.position = spawn.position;
            var animator = Player.AddComponent<Animator>();
            animator.runtimeAnimatorController = AttackController();
            animator.Play("Default", 2);

            var eye = Child(Player.transform, "Camera");
            eye.tag = "MainCamera";
            eye.transform.localPosition = new Vector3(0, 1.6f, 0);
            var camera = eye.AddComponent<Camera>();
            var hand = Child(eye.transform, "Hand");
            Child(hand.transform, "WoodenAxe").SetActive(false);

            var controller = Player.AddComponent<PersonController>();
            controller._animator = animator;
            controller._firstPersonCamera.Camera = camera;
            controller._swiming.WaterLevel = new Vector3(0, -10, 0);
            Set(controller, "_cc", Player.GetComponent<CharacterController>());

            var input = Player.AddComponent<PersonInput>();
            input._moveState = PersonInput.PersonMoveState.Walk;
            input._controller = controller;

            var stamina = Player.AddComponent<PlayerStaminaManager>();
            Player.AddComponent<PlayerStats>().staminaManager = stamina;
            Player.AddComponent<PlayerLevelManager>();

            var visual = Player.AddComponent<EquipVisualController>();
            Set(visual, "_hand", hand.transform);
            Player.AddComponent<PlayerEquipManager>().EquipVisualManager = visual;

            var attack = Player.AddComponent<PlayerAttack>();
            attack.StaminaManager = stamina;
            Set(attack, "_animator", animator);
            Set(attack, "attacks", new[] { Player.AddComponent<AttackWeapon>() });
            var combo = Player.AddComponent<AttackComboListener>();
            combo._playerAttack = attack;
            combo._staminaManager = stamina;
            attack._animatorListener = combo;
        }

        /// <summary>
        /// The attack layer (2) of the player's animator: "Default" goes to "Attack" while IsAttack is
        /// set; the attack clip's events begin the blow, open the combo window and strike at its
        /// peak; while IsAttackPaused is set (a cast cork or a fishing in progress) the blow is held,
        /// then "AttackEnd" closes the combo window and ends it; at its end the layer goes back to
        /// "Default", whose behaviour tells AttackAnimatorEvents.
        /// </summary>
        static RuntimeAnimatorController AttackController()
        {
            var controller = new RuntimeAnimatorController();
            controller.states.Add(new AnimatorState
            {
                name = "Default", layer = 2,
                behaviours = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<AttackAnimatorEvents>() },
                transitions = new[] { new AnimatorStateTransition { destination = "Attack", parameter = "IsAttack" } }
            });
            controller.states.Add(new AnimatorState
            {
                name = "Attack", layer = 2, length = 0.5f,
                events = new[]
                {
                    new AnimationEvent { time = 0.1f, functionName = "OnAttackBegin" },
                    new AnimationEvent { time = 0.2f, functionName = "OnComboStart" },
                    new AnimationEvent { time = 0.4f, functionName = "OnAttackPeak" }
                },
                transitions = new[]
                {
                    new AnimatorStateTransition { destination = "Hold", parameter = "IsAttackPaused" },
                    new AnimatorStateTransition { destination = "AttackEnd" }
                }
            });
            controller.states.Add(new AnimatorState
            {
                name = "Hold", layer = 2,
                transitions = new[] { new AnimatorStateTransition { destination = "AttackEnd", parameter = "IsAttackPaused", value = false } }
            });
            controller.states.Add(new AnimatorState
            {
                name = "AttackEnd", layer = 2, length = 0.3f,
                events = new[]
                {
                    new AnimationEvent { time = 0.1f, functionName = "OnComboEnd" },
                    new AnimationEvent { time = 0.2f, functionName = "OnAttackEnd" }
                },
                transitions = new[] { new AnimatorStateTransition { destination = "Default" } }
            });
            return controller;
        }

        /// <summary>
        /// The UI root, laid over the screen with its centre in the middle: the game canvas with the
        /// HUD, the run/crouch/jump controls, the crosshair, the target info and the item log, and
        /// the player canvas with no screens yet.
        /// </summary>
        static void BuildUI(Func<string, GameObject> root, Transform prefabs)
        {
            UI = root("UI");
            UI.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            var manager = UI.AddComponent<GameUIManager>();

            var game = Child(UI.transform, "GameCanvas").AddComponent<GameCanvasUIController>();
            game.Hud = Child(game.transform, "Hud");
            var hud = game.Hud.AddComponent<HudMenuUIContoller>();
            hud.Craft = Child(game.Hud.transform, "Craft").AddComponent<GameButtonIndicator>();
            hud.Inventory = Child(game.Hud.transform, "Inventory").AddComponent<GameButtonIndicator>();
            game.UIControllers = new UIController[] { hud };
            game.UserControlls = Child(game.transform, "Controlls").AddComponent<PlayerControllsUIController>();
            Child(game.UserControlls.transform, "Stick").AddComponent<SimpleJoystick>();
            var look = Child(game.UserControlls.transform, "Look").AddComponent<SimpleJoystick>();
            look.HorizontalAxisName = "Screen Touch X";
            look.VerticalAxisName = "Screen Touch Y";

            var crossHair = Child(game.transform, "CrossHair").AddComponent<CrossHairUIController>();
            var aim = Child(crossHair.transform, "Root");
            Set(crossHair, "root", aim.transform);
            Set(crossHair, "_image", Child(aim.transform, "Image").AddComponent<Image>());
            Set(crossHair, "_damageIndicator", Child(aim.transform, "Damage").AddComponent<Image>());
            Set(crossHair, "canAttack", Color.red);
            crossHair.arrayAttackTypes = new CrossHairUIController.PairSpriteAttackType[0];

            var info = Child(game.transform, "TargetInfo").AddComponent<TargetInfoUIController>();
            var panel = Child(info.transform, "Panel");
            panel.SetActive(false);
            Set(info, "_panel", panel);
            Set(info, "_healthBar", Child(panel.transform, "Health").AddComponent<Image>());
            Set(info, "_nameText", Child(panel.transform, "Name").AddComponent<Text>());

            var log = Child(game.transform, "ItemsLog").AddComponent<ItemsLogManager>();
            log.prefab = SlotObject(prefabs, "LogSlot");
            log.root = log.transform;

            var player = Child(UI.transform, "PlayerCanvas").AddComponent<PlayerCanvasUIController>();
            manager.UIControllers = new UIController[] { game, player };
        }
    }
}
