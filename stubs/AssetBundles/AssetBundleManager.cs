// Stand-in for the Asset Bundle Manager (AssetBundles.AssetBundleManager): no bundles are
// downloaded here, the island scenes are the start's registered scenes, so none is loaded.
using UnityEngine;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        /// <summary>
        /// Logs the bundles that are loaded.
        /// </summary>
        public static void DebugLoadedBundles()
        {
            Debug.Log("[AssetBundleManager] -> Loaded bundles: none");
        }
    }
}
