using System;
using System.Linq;
using GALMEZA.Game.Build;
using GALMEZA.Game.Build.TestUI;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>
        /// Building: the grid manager, the builder aiming 4 units ahead of the player at its feet,
        /// the parts' prefabs (a foundation whose carcass takes four walls around it and a floor on
        /// them, a wall three cells high, a floor), the build menu and the accept/cancel panel on
        /// the game canvas, and the editor's carcass tool on a foundation with three markers.
        /// </summary>
        static void BuildBuilding(Func<string, GameObject> root)
        {
            var prefabs = new GameObject("BuildPrefabs");
            prefabs.SetActive(false);
            root("MatrixManager").AddComponent<MatrixManager>();
            var aim = Child(Player.transform, "BuildAim");
            aim.transform.localPosition = new Vector3(0, -1, 4);
            Set(root("BuildController").AddComponent<BuildController>(), "_aim", aim.transform);

            // The foundation stands in cell (1, 0, 1) of its grid once the walls around it are there.
            var carcass = ScriptableObject.CreateInstance<CarcassData>();
            carcass.name = "FoundationCarcass";
            carcass.Dots = new[]
            {
                Dot(BuildType.Wall, new Vector3(-2, 0, -2), new Vector3(-1, 1, -1)),
                Dot(BuildType.Wall, new Vector3(2, 0, -2), new Vector3(0, 1, -1)),
                Dot(BuildType.Wall, new Vector3(-2, 0, 2), new Vector3(-1, 1, 0)),
                Dot(BuildType.Wall, new Vector3(2, 0, 2), new Vector3(0, 1, 0)),
                Dot(BuildType.Floor, new Vector3(0, 4, 0), new Vector3(-1, 4, -1)),
            };
            var foundation = Part<BuildData>(prefabs.transform, "Foundation", BuildType.Foundation, Vector3.up);
            Set(foundation, "_carcassAsset", carcass);
            Part<BuildObject>(prefabs.transform, "Wall", BuildType.Wall, Vector3.up * 3);
            Part<BuildObject>(prefabs.transform, "Floor", BuildType.Floor, Vector3.up);

            var game = UI.GetComponentInChildren<GameCanvasUIController>(true);
            var menu = Child(game.transform, "BuildMenu").AddComponent<BuildMenuUIController>();
            menu.gameObject.SetActive(false);
            var recepies = Child(menu.transform, "Recepies").AddComponent<BuildRecepiesUIController>();
            menu.buildRecepiesUIController = recepies;
            menu.UIControllers = new UIController[] { recepies };
            recepies.Spawner = recepies.gameObject.AddComponent<SpawnerUIModule>();
            recepies.Spawner._root = Child(recepies.transform, "List").transform;
            var slot = SlotObject(prefabs.transform, "BuildSlot").GetComponent<SimpleUISlot>();
            var resources = slot.gameObject.AddComponent<SpawnerUIModule>();
            resources._root = Child(slot.transform, "Resources").transform;
            resources._prefab = SlotObject(prefabs.transform, "ResourceSlot").GetComponent<SimpleUISlot>();
            slot.Modules = slot.Modules.Append(resources).ToArray();
            recepies.Spawner._prefab = slot;

            var building = Child(game.transform, "BuildingUI").AddComponent<BuildingUIController>();
            building.currentObjectID = Child(building.transform, "Name").AddComponent<Text>();
            building.gameObject.SetActive(false);
            game.UIControllers = game.UIControllers.Append(menu).Append(building).ToArray();

            var editor = Child(root("BuildEditor").transform, "Foundation");
            var creator = editor.AddComponent<CarcassDataCreator>();
            creator.BuildType = BuildType.Wall;
            creator.dataToFill = carcass;
            Set(creator, "dots", Enumerable.Range(1, 3).Select(i =>
            {
                var marker = Child(editor.transform, "Dot" + i).transform;
                marker.localPosition = new Vector3(i, 0, 0);
                return marker;
            }).ToArray());
        }

        static CarcassDot Dot(BuildType type, Vector3 world, Vector3 cell)
        {
            return new CarcassDot { BuildType = type, WorldLocalDelta = world, MatrixLocalDelta = cell };
        }

        /// <summary>A part's prefab, registered for Resources under the builder's folder.</summary>
        static T Part<T>(Transform prefabs, string name, BuildType type, Vector3 size) where T : BuildObject
        {
            var part = Child(prefabs, name).AddComponent<T>();
            Set(part, "_buildType", type);
            Set(part, "_size", size);
            Resources.Register(BuildController.PREFABS_FOLDER + name, part.gameObject);
            return part;
        }
    }
}
