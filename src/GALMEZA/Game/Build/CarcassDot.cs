using System;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// A point of a root part where another part joins: the kind of part, its offset from the root
    /// in the root's space, and its offset in grid cells.
    /// </summary>
    [Serializable]
    public class CarcassDot
    {
        public BuildType BuildType;
        public Vector3 WorldLocalDelta;
        public Vector3 MatrixLocalDelta;
    }
}
