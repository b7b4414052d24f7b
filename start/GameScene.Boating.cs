/*
 * Builds the sailing and global-map objects in code and wires their references directly.
 * BuildBoating creates the boat with its NavMeshAgent, the map hierarchy (camera rig, islands,
 * wreck sites with their generators and events), the map screen under the UI root, the route
 * manager and the HUD compass. The Island helper builds each map site, and the wreck sites reuse
 * it. The build reads the shared UI and Player objects, so both must exist first, and UI must
 * already carry a GameUIManager and a "GameCanvas/Hud" child.
 */
using System;
using System.Linq;
using CnControls;
using GALMEZA.Game.Boating;
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.Boating.UI;
using GALMEZA.Game.Events;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person;
using GALMEZA.Game.ShipWreck;
using GALMEZA.Game.UI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>The layer of the islands' colliders, which a tap on the map casts against.</summary>
        const int IslandLayer = 28;

        /// <summary>
        /// Sailing and the global map: the boat by the spawn, the boat manager with the map pointer,
        /// the route (path manager, its countdown and line), the map with its camera, islands,
        /// wreck sites, wreck events and map events, the map screen under the UI root (zoom, tap and
        /// drag controls, island info, boat bars, countdown, back) and the compass on the HUD. The
        /// GlobalMap scene that the HUD loads holds the map's art, which is missing: it is empty.
        /// </summary>
        static void BuildBoating(Func<string, GameObject> root)
        {
            // GlobalMap is registered with an empty action, so nothing extra is built for it here.
            SceneManager.Register("GlobalMap", () => { });

            var boat = root("Boat");
            boat.transform.position = new Vector3(100, 0, 100);
            var agent = boat.AddComponent<NavMeshAgent>();
            // The agent treats any point within 5 units of its destination as reached.
            agent.stoppingDistance = 5;
            boat.AddComponent<BoatController>()._agent = agent;

            var map = root("GlobalMap");
            var pointer = Child(map.transform, "Pointer").AddComponent<FollowTarget>();
            root("BoatManager").AddComponent<BoatManager>()._PointerRoot = pointer;

            var look = Child(map.transform, "LookRoot");
            // Rotating 90° about X turns the look root's forward from +Z to straight down (−Y), so
            // the map is seen from above.
            look.transform.position = new Vector3(500, 0, 500);
            look.transform.eulerAngles = new Vector3(90, 0, 0);
            var eye = Child(map.transform, "Camera");
            var camera = eye.AddComponent<Camera>();
            var follow = eye.AddComponent<FollowTarget>();
            follow.TargetTransform = look.transform;
            var mapLook = eye.AddComponent<GlobalMapLook>();
            mapLook.LookRoot = look.transform;
            mapLook.FollowTarget = follow;
            // The height's value is read once, when the scene is built, and placed along −Z. Later
            // changes to the height don't pass through this line.
            follow.Offset = -Vector3.forward * mapLook.Hieght.CurrentValue;

            var islands = Child(map.transform, "Islands").transform;
            Island(islands, "NorthIsland", new Vector3(400, 0, 400), IslandInfo.Danger.Low);
            Island(islands, "EastIsland", new Vector3(1400, 0, 400), IslandInfo.Danger.Hard);

            var wrecks = Child(map.transform, "Wrecks");
            var manager = wrecks.AddComponent<WreckManager>();
            // The Select index spaces the sites 600 apart: WreckSite1 is at (900, 0, 1500) and
            // WreckSite2 at (1500, 0, 1500). Each is a Medium-danger IslandInfo whose generator
            // points back to it.
            manager.Awalible = new[] { "WreckSite1", "WreckSite2" }.Select((name, i) =>
            {
                var site = Island(wrecks.transform, name, new Vector3(900 + 600 * i, 0, 1500), IslandInfo.Danger.Medium);
                var generator = site.gameObject.AddComponent<ShipWreckGenerator>();
                generator.info = site;
                return generator;
            }).ToArray();
            var events = Child(wrecks.transform, "Events");
            // The three wreck events sit on one shared object, and the manager gets them in this
            // order.
            manager.AllEvents = new GameTimeEvent[] { events.AddComponent<FirstWreckEvent>(), events.AddComponent<OfflineWreckEvent>(), events.AddComponent<RegularWreckEvent>() };
            var gameEvents = Child(map.transform, "GameEvents").AddComponent<GameEventsManager>();
            var mapEvent = gameEvents.gameObject.AddComponent<GlobalMapGameEvent>();
            mapEvent.EventName = GameEvents.GlobalMap;
            // The map event is the only entry the events manager gets.
            gameEvents.array = new SimpleGameEvent[] { mapEvent };

            var ui = Child(UI.transform, "GlobalMap").AddComponent<GlobalMapUIController>();
            ui.Panel = Child(ui.transform, "Panel");
            var panel = ui.Panel.transform;
            var scale = Child(panel, "Scale").AddComponent<Slider>();
            // The handler is passed the slider itself, not the changed value.
            scale.onValueChanged.AddListener(value => ui.ScaleValueChanged(scale));
            // CnControls registers the button under this name, so the string must match wherever
            // the tap is read.
            Child(panel, "Touch").AddComponent<SimpleButton>().ButtonName = "Map Screen Touch";
            var drag = Child(panel, "Drag").AddComponent<SimpleJoystick>();
            // The axis names come from the look component's own fields, so the joystick and the
            // look use the same strings.
            drag.HorizontalAxisName = mapLook.Horizontal;
            drag.VerticalAxisName = mapLook.Vertical;

            var info = Child(panel, "Info").AddComponent<InfoPanelUIController>();
            info.NameText = Child(info.transform, "Name").AddComponent<Text>();
            info.PvpText = Child(info.transform, "Pvp").AddComponent<Text>();
            info.resourcesRoot = Child(info.transform, "Resources").transform;
            var prefabs = new GameObject("BoatingPrefabs");
            // The container is inactive, so the ResourceSlot template under it stays out of the
            // visible scene.
            prefabs.SetActive(false);
            info.prefab = SlotObject(prefabs.transform, "ResourceSlot");
            info._swimPanel = Child(info.transform, "Swim");
            info._tipPanel = Child(info.transform, "Tip");
            // The info panel starts hidden.
            info.gameObject.SetActive(false);

            var bars = Child(panel, "Boat").AddComponent<BoatDurabilityUIController>();
            bars.panel = Child(bars.transform, "Panel");
            bars.slider = Child(bars.panel.transform, "Durability").AddComponent<Slider>();
            bars._energyText = Child(bars.panel.transform, "Energy").AddComponent<Text>();

            var timer = Child(panel, "Timer").AddComponent<PathUIController>();
            Set(timer, "_timer", timer.gameObject.AddComponent<Text>());

            var controller = map.AddComponent<GlobalMapController>();
            controller.camera = camera;
            controller.PointerTransform = pointer.transform;
            controller.UiController = ui;
            controller._LookController = mapLook;
            controller.infoPanel = info;
            var gameUi = UI.GetComponent<GameUIManager>();
            // Append copies the existing controllers and adds the map screen, so controllers
            // registered earlier are kept.
            gameUi.UIControllers = gameUi.UIControllers.Append(ui).ToArray();

            var path = root("PathManager");
            var line = path.AddComponent<LineRenderer>();
            // The route line starts disabled.
            line.enabled = false;
            var visual = path.AddComponent<PathVisualController>();
            Set(visual, "_renderer", line);
            Set(visual, "_material", new Material(Shader.Find("Route")));
            var time = path.AddComponent<PathTimeController>();
            time._UiController = timer;
            var pathManager = path.AddComponent<PathManager>();
            pathManager._timeContoller = time;
            pathManager._visualContoller = visual;

            // The compass goes under the object found at the path "GameCanvas/Hud" beneath the UI
            // root.
            var compass = Child(UI.transform.Find("GameCanvas/Hud"), "Compass");
            // The RectTransform is added first, so the compass is a UI element before its
            // controller is attached.
            compass.AddComponent<RectTransform>();
            compass.AddComponent<CompassUIController>();
            var person = Player.GetComponent<PersonController>();
            // A target root that is already assigned is kept. Only an empty one falls back to the
            // first-person camera's transform.
            if (!person._targetManager._targetRoot)
            {
                person._targetManager._targetRoot = person._firstPersonCamera.Camera.transform;
            }
        }

        /// <summary>
        /// An island on the map: its marker (coloured image, caption, scaled with the zoom) and its
        /// collider on the islands' layer over its 200 × 200 area.
        /// </summary>
        static IslandInfo Island(Transform parent, string name, Vector3 position, IslandInfo.Danger danger)
        {
            var island = Child(parent, name).AddComponent<IslandInfo>();
            island.transform.position = position;
            island.danger = danger;
            // Each island starts with an empty data array rather than null.
            island.IslandDatas = new IslandInfo.IslandData[0];
            island.pointer = Child(island.transform, "Pointer").AddComponent<PointerUIController>();
            island.pointer.pointerImage = island.pointer.gameObject.AddComponent<Image>();
            Set(island.pointer, "_title", Child(island.pointer.transform, "Title").AddComponent<Text>());
            island.pointer.gameObject.AddComponent<GlobalMapIconScaler>();
            island.collider = Child(island.transform, "Collider");
            // The collider goes on the islands' layer, which a tap on the map casts against.
            island.collider.layer = IslandLayer;
            var box = island.collider.AddComponent<BoxCollider>();
            // Centring at half the size makes the box run from the island's origin outward. For
            // example, a size of (200, 0, 200) gives a centre of (100, 0, 100) and a box of (200,
            // 10, 200), which is 10 units taller than the size.
            box.center = island.size / 2f;
            box.size = island.size + Vector3.up * 10;
            return island;
        }
    }
}
