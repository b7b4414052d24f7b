/*
 * Runs timed interactions, started by a screen click or by a direct Use call. A click casts a
 * camera ray against layer 29 up to the trigger's interact range and passes the first active
 * InteractableBase hit to Interact. Interact keeps one coroutine at a time through a static
 * handle. The coroutine registers the object with InteractionTrigger and counts up to its
 * InteractTime, reporting progress through OnUseProgress. It calls Use only if the object is still
 * near at the end. Clicks are ignored while a run is in progress, but Interact restarts one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Interact
{
    public class ScreenUseController : Singleton<ScreenUseController>
    {
        /// <summary>
        /// Becomes the trigger's interact range in Start, making the range 2 and the trigger's
        /// overlap radius 1.
        /// </summary>
        const float pickupPause = 2f;

        /// <summary>
        /// Parallel to IconPaths: GetMaterial returns the material at the index of the first
        /// matching path, so both arrays need the same order.
        /// </summary>
        public Material[] interactMaterials;
        public IconPath[] IconPaths;

        public GameObject iconPrefab;
        void Start()
        {
            if (InteractionTrigger.Instance)
            {
                InteractionTrigger.Instance.InteractRange =  pickupPause;
            }
        }

        public Material GetMaterial(IconPath icon)
        {
            for (int i = 0; i < IconPaths.Length; i++)
                if ( IconPaths[i] == icon)
                    return interactMaterials[i];
            // Null when the icon path is not listed.
            return null;
        }
        
        private void OnEnable()
        {
            // Paired with the removal in OnDisable, so a disabled controller gets no clicks.
            UserControl.OnClicked += OnClick;
        }

        private void OnDisable()
        {
            UserControl.OnClicked -= OnClick;
        }

        public static event Action<float> OnUseProgress;

        public void OnClick(Vector3 pos)
        {
            // A running interaction blocks new clicks.
            if(_pickup != null)
                return;
           
            if (!Camera.main)
            {
                Debug.Log("Cant attack. ");
                return;
            }
            // RaycastAll does not sort hits by distance, so the choice is the first active hit in
            // returned order, not necessarily the nearest.
            var hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(pos), InteractionTrigger.Instance.InteractRange, 1 << 29);
            foreach (var hit in hits)
            {
                var interactable = hit.collider.GetComponentInParent<InteractableBase>();
                if (interactable == null) continue;
                if (!interactable.IsActive)
                        continue;

                Interact(interactable);
                break;
            }
        }

        public void Use(InteractableBase interactable)
        {
            Interact(interactable);
        }
        
        /// <summary>
        /// Static, so all instances share it; set while a delayed interaction runs and cleared when
        /// the coroutine completes.
        /// </summary>
        static IEnumerator _pickup;
        public void Interact(InteractableBase obj)
        {
            if (_pickup != null)
            {
                Debug.Log("Interaction StopCoroutine pickup " + obj.gameObject);
                // Stopping ends the earlier run without calling its Use.
                StopCoroutine(_pickup);
            }

            if (obj == null)
            {
                Debug.Log("Interaction Null Item");
                return;
            }

            Debug.Log("[ScreenUseContoller] Interact " + obj + obj.IconName.ToString());
            _pickup = DelayedInteraction(obj);
            StartCoroutine(_pickup);
        }
        
        
        /// <summary>
        /// Casts the same ray as OnClick but accepts any IInteractable and only returns it; null
        /// without a main camera or an active hit.
        /// </summary>
        public IInteractable CanInteract(Vector3 pos)
        {
            if (!Camera.main)
            {
                return null;
            }
            var hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(pos), InteractionTrigger.Instance.InteractRange, 1 << 29);
            foreach (var hit in hits)
            {
                var interactable = hit.collider.GetComponentInParent<IInteractable>();
                if (interactable == null) continue;
                if (!interactable.IsActive)
                    continue;

                return interactable;
            }

            return null;
        }

        static IEnumerator DelayedInteraction(InteractableBase interactable)
        {
            if (interactable == null)
                yield break;
            float timer = 0;
            Debug.Log("Interaction Started " + interactable);
            // Keeps the object tracked by the trigger during the run, even if it was not yet in
            // range of the trigger's sphere.
            InteractionTrigger.Instance.Spawn(interactable);
            // Example: InteractTime 1.5 after 0.5 seconds reports 0.33. A zero or negative time
            // skips the loop and uses the object at once if it is near.
            while (timer < interactable.InteractTime)
            {
                // Waits a frame before each check, so the first progress report comes one frame
                // in.
                yield return null;
                if (!InteractionTrigger.Instance.IsNear(interactable))
                {
                    Debug.Log("[ScreenUseController] Interaction BREAK " + interactable);
                    // Leaving range ends the count, and the check below then fails in the same
                    // frame, so nothing is used.
                    break;
                }
                timer += Time.deltaTime;
                if (OnUseProgress != null)
                    OnUseProgress(timer / interactable.InteractTime);
            }

            if (InteractionTrigger.Instance.IsNear(interactable))
            {
                interactable.Use();
            }

            // Clearing the handle lets clicks start interactions again.
            _pickup = null;
        }
    }
}
