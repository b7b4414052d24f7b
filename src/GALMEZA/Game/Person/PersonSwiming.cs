using System;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    /// <summary>
    /// Where the water is: the character swims once its camera is below WaterLevel.y + swimOffset.
    /// </summary>
    [Serializable]
    public class PersonSwiming
    {
        public Vector3 WaterLevel;
        public float swimOffset;
        public float swimSpeed = 1.5f;
    }
}
