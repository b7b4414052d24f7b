using System;
using System.Collections;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEZA.Reusable.SceneLoader
{
    /// <summary>
    /// Loads scenes beside the game scene: the global map and the islands around the player.
    /// </summary>
    public class SceneLoader : SingletonMonoBehaviour<SceneLoader>
    {
        /// <summary>
        /// A coroutine that loads the scene beside the loaded ones, unless it is loaded already,
        /// and then calls back.
        /// </summary>
        public static IEnumerator Loading(string sceneName, Action onLoaded)
        {
            if (!SceneManager.GetSceneByName(sceneName).isLoaded)
            {
                Debug.Log("[SceneLoader] -> Loading " + sceneName);
                var operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
                while (!operation.isDone)
                {
                    yield return null;
                }
            }
            onLoaded?.Invoke();
        }

        /// <summary>
        /// Starts loading the scene in the given mode.
        /// </summary>
        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Debug.Log($"[SceneLoader] -> LoadSceneAsync {sceneName} {mode}");
            return SceneManager.LoadSceneAsync(sceneName, mode);
        }
    }
}
