using UnityEngine;

namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// A screen or panel of the UI that is shown and hidden as one.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        /// <summary>
        /// The name a parent switches to; None unless the controller reports its own.
        /// </summary>
        public virtual ControllerNames Name => ControllerNames.None;

        public virtual void Initialize()
        {
        }

        public virtual void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
