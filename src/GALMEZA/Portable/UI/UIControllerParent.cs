using UnityEngine;

namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// A UI controller that holds child controllers and shows one of them at a time.
    /// </summary>
    public class UIControllerParent : UIController
    {
        public UIController[] UIControllers = new UIController[0];

        /// <summary>
        /// Shows the given child and hides its siblings; returns the child.
        /// </summary>
        public virtual UIController SetActiveController(UIController controller)
        {
            foreach (var child in UIControllers)
            {
                if (child != controller)
                {
                    child.SetActive(false);
                }
            }
            controller.SetActive(true);
            Debug.Log($"[UIControllerParent] -> SetActiveController {controller.name}");
            return controller;
        }
    }
}
