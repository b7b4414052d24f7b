using System;
using System.Linq;
using CnControls;
using GALMEZA.Game.AI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Fishing;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>
        /// The ranged and tool weapons: their attacks on the player, their models in the hand (the
        /// bow and crossbow with the dot their arrows leave from, the pistol with its muzzle flash,
        /// the rod with its tip), the arrow, bolt and cork prefabs, a pond to scoop from and fish
        /// in, the fishing system with its screen, and a bandit with preset equipment.
        /// </summary>
        static void BuildWeapons(Func<string, GameObject> root)
        {
            var prefabs = new GameObject("WeaponPrefabs");
            prefabs.SetActive(false);
            foreach (var name in new[] { "Arrow", "Bolt" })
            {
                var arrow = Child(prefabs.transform, name);
                arrow.AddComponent<ArrowScript>();
                Resources.Register("Items/" + name, arrow);
            }
            var cork = Child(prefabs.transform, "Cork");
            var corkScript = cork.AddComponent<FishingCork>();
            corkScript._line = cork.AddComponent<LineRenderer>();
            corkScript._trail = cork.AddComponent<TrailRenderer>();
            cork.AddComponent<ArrowScript>();

            var hand = Player.transform.Find("Camera/Hand");
            GameObject Model(string name)
            {
                var model = Child(hand, name);
                model.SetActive(false);
                return model;
            }
            var bow = Player.AddComponent<BowAttack>();
            bow.ArrowDot = Child(Model("WoodenBow").transform, "ArrowDot").transform;
            bow.ArrowDot.localPosition = new Vector3(0, 0, 0.5f);
            var crossBow = Player.AddComponent<CrossBowAttack>();
            crossBow.ArrowDot = Child(Model("HeavyCrossbow").transform, "ArrowDot").transform;
            crossBow.ArrowDot.localPosition = new Vector3(0, 0, 0.5f);
            Player.AddComponent<SpearAttack>();
            Model("StoneSpear");
            Player.AddComponent<ShotAttack>();
            var pistol = Model("Pistol").AddComponent<ShootingWeapon>();
            pistol.go = Child(pistol.transform, "Flash");
            pistol.go.SetActive(false);
            Player.AddComponent<BucketAttack>();
            Model("WoodenBucket");
            var fishing = Player.AddComponent<FishingAttack>();
            Set(fishing, "_corkPrefab", cork);
            var tip = Child(Model("FishingRod").transform, "Tip");
            tip.transform.localPosition = new Vector3(0, 0, 1);
            Set(fishing, "_fishingRodSpawnDot", tip.transform);
            Set(Player.GetComponent<PlayerAttack>(), "attacks", Player.GetComponents<AttackWeapon>());

            var pond = root("Pond");
            pond.tag = "Water";
            // The Water layer, the one a cast cork lands on besides the ground.
            pond.layer = 4;
            pond.transform.position = new Vector3(-20, 0, 2);
            var water = pond.AddComponent<BoxCollider>();
            water.size = new Vector3(6, 6, 2);
            water.isTrigger = true;
            var drop = pond.AddComponent<DropBase>();
            drop.IsPickupAble = true;
            drop.DontDestroyOnUse = true;
            // The editor's "[Init] SourceFromGoName" stores the Water source's drops and time.
            drop.Initialize("Water");

            BuildFishing(root);
            BuildBandit(root);
        }

        /// <summary>
        /// The fishing system and its screen under the UI root: the title, the pull panel with its
        /// ring and tip, the swipe panel with its progress and the touchpad the swipe is read from,
        /// and the button that gives up.
        /// </summary>
        static void BuildFishing(Func<string, GameObject> root)
        {
            var system = root("FishingSystem").AddComponent<FishingSystem>();
            var screen = Child(UI.transform, "Fishing").AddComponent<FishingUIController>();
            screen.Title = Child(screen.transform, "Title").AddComponent<Text>();
            var pull = Child(screen.transform, "Pull").AddComponent<FishingPullUIController>();
            Set(pull, "rotateImage", Child(pull.transform, "Ring").AddComponent<RectTransform>());
            Set(pull, "tip", Child(pull.transform, "Tip"));
            Set(pull, "randomLimitsVector2", new Vector4(-100, 100, -50, 50));
            var swipe = Child(screen.transform, "Swipe").AddComponent<FishingSwipeUIController>();
            Set(swipe, "_fillProgress", Child(swipe.transform, "Progress").AddComponent<Image>());
            var pad = Child(swipe.transform, "Touchpad").AddComponent<Touchpad>();
            pad.HorizontalAxisName = "Fishing Touch X";
            pad.VerticalAxisName = "Fishing Touch Y";
            var cancel = Child(screen.transform, "Cancel");
            cancel.AddComponent<Button>().onClick.AddListener(screen.Cancel);
            Set(screen, "_panelPull", pull);
            Set(screen, "_panelSwipe", swipe);
            Set(screen, "_breakButton", cancel);
            screen.UIControllers = new UIController[] { pull, swipe };
            system.UiController = screen;
            var manager = UI.GetComponent<GameUIManager>();
            manager.UIControllers = manager.UIControllers.Append(screen).ToArray();
        }

        /// <summary>
        /// A bandit standing in front of the player: a character whose preset equipment picks its
        /// weapon; its model (child 0) holds a model of each weapon.
        /// </summary>
        static void BuildBandit(Func<string, GameObject> root)
        {
            var bandit = root("Bandit");
            bandit.transform.position = new Vector3(4, 2, 4);
            bandit.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            var hand = Child(Child(bandit.transform, "Model").transform, "Hand");
            foreach (var weapon in DataBaseManager.BalanceDataBase.GetTable<Weapon, UltimateData>())
            {
                Child(hand.transform, weapon.Name).SetActive(false);
            }
            var ai = bandit.AddComponent<SmartAI>();
            ai.Data = new SmartAIData();
            ai.Target = bandit.AddComponent<SmartAITargetModule>();
            ai.Move = bandit.AddComponent<SmartAIMove>();
            var visual = bandit.AddComponent<EquipVisualController>();
            Set(visual, "_hand", hand.transform);
            var equip = bandit.AddComponent<PresetedEquipManager>();
            equip._VisualController = visual;
            equip._aiToSetup = ai;
        }
    }
}
