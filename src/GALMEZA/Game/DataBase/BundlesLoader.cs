using System;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// Opens the asset bundles that hold the island scenes; the islands load only once it exists.
    /// The bundles are built with the game, so their version is the game's.
    /// </summary>
    public class BundlesLoader : SingletonMonoBehaviour<BundlesLoader>
    {
        public static event Action<string> OnBundlesLoad;

        private void Start()
        {
            Debug.Log("[BundlesLoader] -> Bundles " + Application.version);
            OnBundlesLoad?.Invoke(Application.version);
        }
    }
}
