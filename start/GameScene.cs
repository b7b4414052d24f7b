using System.Collections.Generic;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Builds the game's scene as the engine would load it: the objects, the game's components,
    /// and the inspector fields that the jobs need. Tests build the game through the same method.
    /// </summary>
    public static partial class GameScene
    {
        public const string Name = "GameScene";

        /// <summary>Registers the scenes that the game loads by name.</summary>
        public static void Register()
        {
            SceneManager.Register(Name, Build);
        }

        /// <summary>
        /// The objects are made inactive and their fields set, then activated in order, so that
        /// Awake and OnEnable see the inspector's values as they do when the engine loads a scene.
        /// </summary>
        public static void Build()
        {
            var roots = new List<GameObject>();
            GameObject Root(string name)
            {
                var go = new GameObject(name);
                go.SetActive(false);
                roots.Add(go);
                return go;
            }

            Root("GlobalGameManager").AddComponent<GlobalGameManager>();
            Root("SaveController").AddComponent<SaveController>();
            Root("ServerManager").AddComponent<ServerManager>();

            var canvas = Root("Canvas");
            BuildServerChoose(canvas.transform);
            BuildServices(Root, canvas.transform);
            BuildBase(Root, canvas.transform);
            BuildCore(Root, canvas.transform);
            BuildBuilding(Root);
            BuildBoating(Root);
            BuildScreens(Root, canvas.transform);
            BuildWeapons(Root);
            BuildWorld(Root);
            BuildStorage(Root, canvas.transform);
            BuildSurvival(Root, canvas.transform);
            BuildListeners(Root);

            foreach (var root in roots)
            {
                root.SetActive(true);
            }
        }

        /// <summary>The server-choice panel: its four buttons call SetServer(1..4).</summary>
        static void BuildServerChoose(Transform canvas)
        {
            var panel = Child(canvas, "ServerChoose");
            var chooser = panel.AddComponent<ServerChooseUIController>();
            chooser.panel = panel;
            chooser.GameButtons = new GameButton[4];
            for (int i = 0; i < chooser.GameButtons.Length; i++)
            {
                int id = i + 1;
                var button = Child(panel.transform, "Server" + id);
                button.AddComponent<Button>().onClick.AddListener(() => chooser.SetServer(id));
                chooser.GameButtons[i] = button.AddComponent<GameButton>();
            }
        }

        /// <summary>Sets an inspector field, [SerializeField] private ones included.</summary>
        public static void Set(object component, string field, object value)
        {
            for (System.Type t = component.GetType(); t != null; t = t.BaseType)
            {
                var info = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(component, value);
                    return;
                }
            }
            throw new System.MissingFieldException(component.GetType().Name, field);
        }

        /// <summary>A new object under the parent.</summary>
        public static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
