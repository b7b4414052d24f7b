using UnityEngine;

namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// A screen or panel of the UI that is shown and hidden as one.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        public virtual void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
