using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// A root part, such as a foundation: it starts a grid and its carcass tells where other parts join.
    /// </summary>
    public class BuildData : BuildObject
    {
        [SerializeField] private CarcassData _carcassAsset;

        public CarcassData CarcassAsset { get { return _carcassAsset; } }
    }
}
