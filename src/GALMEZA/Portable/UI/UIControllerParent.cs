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
        /// Shows the given child and hides its siblings; returns the child. Null hides every child.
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
            if (controller == null)
            {
                Debug.Log($"[UIControllerParent] -> SetActiveController none in {name}");
                return null;
            }
            controller.SetActive(true);
            Debug.Log($"[UIControllerParent] -> SetActiveController {controller.name}");
            return controller;
        }

        /// <summary>
        /// Shows the child that reports the given name and hides its siblings.
        /// </summary>
        public virtual void SetActiveController(ControllerNames controllerName)
        {
            foreach (var child in UIControllers)
            {
                if (child.Name == controllerName)
                {
                    SetActiveController(child);
                    return;
                }
            }
            Debug.LogWarning($"[UIControllerParent] -> No controller named {controllerName} in {name}");
        }

        /// <summary>
        /// Shows (value true) the first child of type T and hides its siblings, or only hides it
        /// (value false); returns the child, or null when none is of type T.
        /// </summary>
        public virtual T SetActiveController<T>(bool value = true) where T : UIController
        {
            var controller = GetController<T>();
            if (controller == null)
            {
                Debug.LogWarning($"[UIControllerParent] -> No {typeof(T).Name} in {name}");
                return null;
            }
            if (value)
            {
                SetActiveController(controller);
            }
            else
            {
                controller.SetActive(false);
            }
            return controller;
        }

        /// <summary>
        /// The first direct child of type T, or null.
        /// </summary>
        public T GetController<T>() where T : UIController
        {
            foreach (var child in UIControllers)
            {
                if (child is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The first controller of type T among the children and, depth first, their children.
        /// </summary>
        public T GetControllerRecursive<T>() where T : UIController
        {
            foreach (var child in UIControllers)
            {
                if (child is T found)
                {
                    return found;
                }
                if (child is UIControllerParent parent)
                {
                    var nested = parent.GetControllerRecursive<T>();
                    if (nested != null)
                    {
                        return nested;
                    }
                }
            }
            return null;
        }
    }
}
