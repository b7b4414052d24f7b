using UnityEngine;

namespace GALMEZA.Game.Environment
{
    /// <summary>
    /// Outlines an object while it is the player's nearest interactable.
    /// </summary>
    public class OutlineEffector : MonoBehaviour
    {
        [SerializeField] private bool _outlined;

        public void SetOutline(bool state)
        {
            _outlined = state;
        }
    }
}
