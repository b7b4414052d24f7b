using UnityEngine;

namespace GALMEZA.Game.Chests
{
    /// <summary>
    /// A placed storage container; it holds up to capacity records.
    /// </summary>
    public class ChestBase : MonoBehaviour
    {
        public int capacity;
    }
}
