using System;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    /// <summary>
    /// The point the character looks from; the compass and the sound zones follow it.
    /// </summary>
    [Serializable]
    public class PersonTargetManager
    {
        public Transform _targetRoot;
    }
}
