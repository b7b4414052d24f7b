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

        /// <summary>
        /// Shows or hides the controller's object, then tells the controller through OnActivate.
        /// </summary>
        public virtual void SetActive(bool state)
        {
            gameObject.SetActive(state);
            OnActivate(state);
        }

        /// <summary>
        /// Shows the controller when the given name is its own, else hides it.
        /// </summary>
        public virtual void SetActive(ControllerNames name)
        {
            SetActive(name == Name);
        }

        /// <summary>
        /// Called each time the controller is shown (true) or hidden (false).
        /// </summary>
        public virtual void OnActivate(bool state)
        {
        }
    }
}
