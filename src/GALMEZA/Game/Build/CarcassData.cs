using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// The asset that holds the joining points of a root part.
    /// </summary>
    public class CarcassData : ScriptableObject
    {
        [SerializeField] private CarcassDot[] _dots = new CarcassDot[0];

        public CarcassDot[] Dots { get { return _dots; } set { _dots = value; } }
    }
}
