using System;
using System.Linq;
using GALMEZA.Game.AI;
using GALMEZA.Game.AI.Tame;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Farm.UI;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Interact.Farm;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable.SceneLoader;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>The island scenes of the build settings; the map table places them.</summary>
        public static readonly string[] Islands = { "Island1", "Island2" };

        /// <summary>
        /// The world: a herd of wolves and one of deer, a crate of loot with its overflow sack, a
        /// farm plot with its panel in the inventory menu, the tame canvas, and the streaming of
        /// the island scenes around the player.
        /// </summary>
        static void BuildWorld(Func<string, GameObject> root)
        {
            var prefabs = new GameObject("WorldPrefabs");
            prefabs.SetActive(false);

            Herd(root("WolfHerd"), new Vector3(40, 0, 40), Animal(prefabs.transform, "Wolf"), 3);
            Herd(root("DeerHerd"), new Vector3(46, 0, 40), Animal(prefabs.transform, "Deer"), 1);

            var crate = root("Crate");
            crate.transform.position = new Vector3(0.7f, 0, 1.5f);
            var drop = Interactable(crate).AddComponent<DropBase>();
            drop.InitOnStart = true;
            drop.IsPickupAble = true;
            Saved(crate);
            Set(drop, "_respawnModule", crate.AddComponent<RespawnModule>());
            // The editor's "Init Respawn" menu stores the respawn time with the scene.
            drop.InitRespawn();

            var sack = Interactable(Child(prefabs.transform, "Sack")).AddComponent<DropBase>();
            Resources.Register("Items/" + DataBaseManager.GetResourcesPath("Sack"), sack.gameObject);

            BuildFarm(root, prefabs.transform);

            var tame = Child(prefabs.transform, "TameCanvas");
            var bars = tame.AddComponent<SmartAITameUIController>();
            Set(bars, "_canvas", tame.AddComponent<Canvas>());
            Set(bars, "_healthImage", Child(tame.transform, "Health").AddComponent<Image>());
            Set(bars, "_hungerImage", Child(tame.transform, "Hunger").AddComponent<Image>());
            Resources.Register("TameCanvas", tame);

            root("SceneLoader").AddComponent<SceneLoader>();
            root("BundlesLoader").AddComponent<BundlesLoader>();
            foreach (string island in Islands)
            {
                SceneManager.Register(island, () => new GameObject(island));
            }
            root("LocationManager").AddComponent<LocationManager_v2>();
        }

        /// <summary>
        /// An animal prefab: its balance row from the AnimalBalance table, the agent, the model as
        /// child 0, the target, move and behaviour modules, and the tame states behind one machine.
        /// </summary>
        static GameObject Animal(Transform prefabs, string name)
        {
            var go = Child(prefabs, name);
            Child(go.transform, "Model");
            Interactable(go);
            var machine = go.AddComponent<InteractableStateMachine>();
            var ai = go.AddComponent<SmartAI>();
            ai.Data = DataBaseManager.BalanceDataBase.GetRecord<SmartAIData, SmartAIData>(x => x.Name == name);
            ai.Target = go.AddComponent<SmartAITargetModule>();
            ai.Move = go.AddComponent<SmartAIMove>();
            ai._Behaviour = go.AddComponent<SmartAIBehaviourBase>();
            var tame = go.AddComponent<SmartAITame>();
            ai._smartAiTame = tame;
            // The editor's "Initialize Tame States" menu adds the parts with the prefab.
            tame.InitStates();
            machine.allInteractable = new InteractableBase[] { go.GetComponent<TameState>(), go.GetComponent<FeedTameState>(), go.GetComponent<OrderStayTameState>(), go.GetComponent<OrderDefaultTameState>() };
            return go;
        }

        static void Herd(GameObject herd, Vector3 position, GameObject prefab, int members)
        {
            herd.transform.position = position;
            var group = herd.AddComponent<SmartAIGroup>();
            group.possibleCreeps = new[] { prefab };
            group.GroupMaxMembers = members;
            Set(group, "_instanceSave", Saved(herd));
        }

        /// <summary>An object saved with its scene: the id that the editor gives its InstanceSave.</summary>
        static InstanceSave Saved(GameObject go)
        {
            var save = go.AddComponent<InstanceSave>();
            save.InitializeEditor();
            return save;
        }

        /// <summary>An object that a tap reaches: a collider as tall as the player on layer 29, outlined when nearest.</summary>
        static GameObject Interactable(GameObject go)
        {
            go.layer = 29;
            go.AddComponent<OutlineEffector>();
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 1.1f, 0);
            box.size = new Vector3(0.5f, 2.2f, 0.5f);
            return go;
        }

        /// <summary>
        /// The farm plot (the plant part before the harvest's drop, behind one machine) with its
        /// growth canvas, and the farm panel among the inventory menu's screens.
        /// </summary>
        static void BuildFarm(Func<string, GameObject> root, Transform prefabs)
        {
            var plot = root("FarmPlot");
            plot.transform.position = new Vector3(-0.7f, 0, 1.5f);
            Interactable(plot);
            var machine = plot.AddComponent<InteractableStateMachine>();
            var farm = plot.AddComponent<FarmInteractable>();
            Set(farm, "_instanceSave", Saved(plot));
            machine.allInteractable = new InteractableBase[] { farm, farm.DropBase };

            farm.worldTimeCanvas = TimeCanvas(prefabs, "WorldTimeCanvas");

            var player = UI.GetComponentInChildren<PlayerCanvasUIController>(true);
            var menu = player.GetController<InventoryMenuUIController>();
            var panel = Child(menu.transform, "Farm");
            panel.SetActive(false);
            var farmUI = panel.AddComponent<FarmUIController>();
            Set(farmUI, "_rootTransform", Child(panel.transform, "Slots").transform);
            Set(farmUI, "_slotPrefab", SlotObject(prefabs, "FarmSlot"));
            farmUI.titleText = Child(panel.transform, "Title").AddComponent<Text>();
            farmUI.ActionButton = Child(panel.transform, "Action").AddComponent<Button>();
            farmUI.ActionButton.onClick.AddListener(farmUI.MoveItem);
            menu.UIControllers = menu.UIControllers.Append(farmUI).ToArray();
        }

        /// <summary>A countdown canvas over a world object: its fill and its text.</summary>
        static GameObject TimeCanvas(Transform prefabs, string name)
        {
            var timer = Child(prefabs, name);
            var canvas = timer.AddComponent<SimpleWorldCanvas>();
            Set(canvas, "_canvas", timer.AddComponent<Canvas>());
            Set(canvas, "_fillImage", Child(timer.transform, "Fill").AddComponent<Image>());
            Set(canvas, "_text", Child(timer.transform, "Text").AddComponent<Text>());
            return timer;
        }
    }
}
