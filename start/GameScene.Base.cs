using System;
using GALMEZA.Game.Tips;
using UnityEngine;
using UnityEngine.UI;
using static PG.Constants.Layers;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>
        /// The database tools, the tips with their panel, a patch of grass that a rock on the ground
        /// layer hides (CheckCollider), and a zone (GameZone).
        /// </summary>
        static void BuildBase(Func<string, GameObject> root, Transform canvas)
        {
            root("DataBase").AddComponent<DataBaseConsole>();

            var panel = Child(canvas, "Tips");
            var tips = panel.AddComponent<TipsUIController>();
            Set(tips, "_tipText", Child(panel.transform, "Text").AddComponent<Text>());
            Set(tips, "_background", panel.AddComponent<Image>());
            root("TipsManager").AddComponent<TipsManager>().UIContoller = tips;

            var spot = root("Spot");
            var check = spot.AddComponent<CheckCollider>();
            Set(check, "_root", Child(spot.transform, "Grass"));
            Set(check, "_bounds", new Vector3(2, 2, 2));
            Set(check, "_offset", new Vector3(-1, 0, -1));
            var rock = root("Rock");
            rock.layer = (int)PhysicLayers.Ground;
            rock.transform.position = new Vector3(10, 0.5f, 10);
            rock.AddComponent<BoxCollider>();

            var zone = root("Zone");
            zone.transform.position = new Vector3(20, 0, 20);
            zone.transform.localScale = new Vector3(4, 2, 4);
            var gameZone = zone.AddComponent<GameZone>();
            gameZone.Pivot = new Vector3(0, 0.5f, 0);
            // The editor sets the bounds when the fields change; they are stored with the scene.
            gameZone.OnValidate();
        }
    }
}
