using System;
using System.Linq;
using GALMEZA.Game.AI;
using GALMEZA.Game.AI.Tame;
using GALMEZA.Game.Interact;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable.Scriptable;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>
        /// Death and rest: the game-over manager with its screen among the UI's controllers, the
        /// fade overlay, a bed, the Christmas tree with its gift, the tamed animals' manager, and the
        /// admin and statistics panels among the admin panel's panels.
        /// </summary>
        static void BuildSurvival(Func<string, GameObject> root, Transform canvas)
        {
            var prefabs = new GameObject("SurvivalPrefabs");
            prefabs.SetActive(false);

            var over = Child(UI.transform, "GameOver");
            over.SetActive(false);
            var screen = over.AddComponent<GameOverUIConroller>();
            screen._TimerText = Child(over.transform, "Timer").AddComponent<Text>();
            screen._crystalText = Child(over.transform, "Price").AddComponent<Text>();
            screen._crystalImage = Child(over.transform, "Crystal");
            Child(over.transform, "Respawn").AddComponent<Button>().onClick.AddListener(screen.RespawnNow);
            var manager = UI.GetComponent<GameUIManager>();
            manager.UIControllers = manager.UIControllers.Append(screen).ToArray();
            root("GameOverManager").AddComponent<GameOverManager>().GameOverUIConroller = screen;

            var fade = Child(canvas, "Fade");
            fade.SetActive(false);
            root("OverlayManager").AddComponent<OverlayManager>().FadeImage = fade.AddComponent<Image>();

            var bed = root("Bed");
            bed.transform.position = new Vector3(-1.5f, 0, -1);
            Interactable(bed).AddComponent<SleepingPlaceInteractable>().layingPosition = bed.transform;

            BuildTree(root("XMassTree"), prefabs.transform);

            // Under the player, who leads the group, so that it listens before the islands load.
            var tamed = Child(Player.transform, "TamedAnimals");
            var tames = tamed.AddComponent<SmartAITameManager>();
            Set(tames, "_tamedGroup", tamed.AddComponent<SmartAIGroup>());
            var animals = new[] { Animal(prefabs.transform, "Wolf"), Animal(prefabs.transform, "Deer") };
            Set(tames, "avalibleAnimals", animals.Select(animal => animal.GetComponent<SmartAI>()).ToArray());

            // The first island holds a herd of deer of its own, whose animals belong to the island's
            // scene: a tamed one is saved with it and comes back when it loads.
            SceneManager.Register(Islands[0], () =>
            {
                var island = new GameObject(Islands[0]);
                island.SetActive(false);
                Herd(Child(island.transform, "Deer"), new Vector3(-40, 0, -40), animals[1], 1);
                island.SetActive(true);
            });

            root("Render").AddComponent<Render>();
            var admin = canvas.Find("AdminPanel").GetComponent<AdminPanelUIContoller>();
            admin.UIControllers = admin.UIControllers.Append(Panel<GameAdminUIController>(admin.transform, "Game")).Append(Panel<GameStatisticsUIController>(admin.transform, "Statistics")).ToArray();
        }

        /// <summary>
        /// The tree: its music, the overlay material, its growth canvas and the gift under it,
        /// whose drop the tree makes ready at the end of its countdown.
        /// </summary>
        static void BuildTree(GameObject tree, Transform prefabs)
        {
            tree.transform.position = new Vector3(1.5f, 0, -1);
            var xmass = Interactable(tree).AddComponent<XMassInteractable>();
            var music = ScriptableObject.CreateInstance<SimpleAudioEvent>();
            music.clips = new[] { new AudioClip { name = "JingleBells" } };
            xmass._AudioEvent = music;
            xmass.MaterialLerp = new Material(Shader.Find("Overlay"));
            Set(xmass, "_instanceSave", Saved(tree));
            var gift = Child(tree.transform, "Gift");
            xmass._dropBase = Interactable(gift).AddComponent<DropBase>();
            xmass.worldTimeCanvas = TimeCanvas(prefabs, "TreeTimeCanvas");
        }

        /// <summary>
        /// A debug panel under the admin panel: fog, fly and immortal toggles, and the time, LOD
        /// and frame-rate sliders in their ranges, each wired by name to its method as the
        /// inspector's events are.
        /// </summary>
        static T Panel<T>(Transform admin, string name) where T : UIController
        {
            var panel = Child(admin, name);
            panel.SetActive(false);
            var controller = panel.AddComponent<T>();
            foreach (string toggle in new[] { "Fog", "Fly", "Immortal" })
            {
                var control = Child(panel.transform, toggle).AddComponent<Toggle>();
                control.onValueChanged.AddListener(_ => typeof(T).GetMethod("Set" + toggle).Invoke(controller, new object[] { control }));
            }
            foreach (var (slider, method, min, max) in new[] { ("Time", "SetGameTime", 0f, 1f), ("Lod", "SetShaderLod", 0f, 300f), ("FrameRate", "SetTargetFrameRate", 5f, 60f) })
            {
                var control = Child(panel.transform, slider).AddComponent<Slider>();
                control.minValue = min;
                control.maxValue = max;
                control.onValueChanged.AddListener(_ => typeof(T).GetMethod(method).Invoke(controller, new object[] { control }));
            }
            return controller;
        }
    }
}
