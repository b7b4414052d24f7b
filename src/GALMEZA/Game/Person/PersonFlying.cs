using System;

namespace GALMEZA.Game.Person
{
    /// <summary>
    /// The admin's free flight: while enabled the character moves where the camera looks.
    /// </summary>
    [Serializable]
    public class PersonFlying
    {
        public bool Enabled;
        public float speed = 10f;
    }
}
