// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): members that the animals
// and the drops call on engine classes: Gizmos lines and spheres (they draw nothing), AudioSource.Play
// (nothing sounds) and SceneManager.MoveGameObjectToScene.
using System;

namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public partial class AudioSource
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
    }
}

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        /// <summary>Moves a root object, and so its children, into the scene, as the engine does.</summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (!scene.IsValid()) throw new ArgumentException("Scene to move to is invalid.");
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            go._scene = scene;
        }
    }
}
