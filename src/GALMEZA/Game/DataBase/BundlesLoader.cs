using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// Opens the asset bundles that hold the island scenes; the islands load only once it exists.
    /// </summary>
    public class BundlesLoader : SingletonMonoBehaviour<BundlesLoader>
    {
    }
}
