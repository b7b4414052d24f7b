/*
 * Drives the world map view: turning it on swaps the map camera for the first-person camera and
 * raises OnGlobalMapSetActive, and releasing a touch on the map casts a ray to pick an island.
 * Start hides the map, so it stays off until GlobalMapUIController turns it on. A hit fills the
 * shared infoPanel with the island's IslandInfo, and a miss passes null, which hides the panel.
 */
using System;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class GlobalMapController : SingletonMonoBehaviour<GlobalMapController>
    {
        public Camera camera;
        
        public Transform PointerTransform;

        public GlobalMapUIController UiController;
        public GlobalMapLook _LookController;

        public InfoPanelUIController infoPanel;
        
        void Start()
        {
            SetActive(false);
        }

        /// <summary>
        /// The first-person camera is toggled only when a PersonInput singleton with a controller
        /// exists, but the event fires either way.
        /// </summary>
        public void SetActive(bool state)
        {
            (camera).gameObject.SetActive(state);
            if (SingletonMonoBehaviour<PersonInput>.HasInstance)
            {
                if (SingletonMonoBehaviour<PersonInput>.Instance._controller)
                {
                    SingletonMonoBehaviour<PersonInput>.Instance._controller._firstPersonCamera.SetActive(!state);
                }
            }
            if (OnGlobalMapSetActive != null)
            {
                OnGlobalMapSetActive(state);
            }
        }
    
        public static event Action<bool> OnGlobalMapSetActive;

        public void Update()
        {
            // Acts on release, not on press, and uses the position reported for the same button.
            if (CnControls.CnInputManager.GetButtonUp("Map Screen Touch"))
            {
                CastRange(CnControls.CnInputManager.GetButtonPossition("Map Screen Touch"));
            }
        }

        public void CastRange(Vector3 position)
        {
            Ray ray = camera.ScreenPointToRay(position);
            Debug.Log("CastRange " + ray.origin);
            Debug.DrawRay(ray.origin, ray.direction * 100000, Color.white, 1f);
            RaycastHit hitInfo;
            // The ray reaches 100000 units and tests only layer 28 (mask 1 << 28).
            if (Physics.Raycast(ray, out hitInfo, 100000, 1 << 28))
            {

                Debug.Log("Raycasted " + hitInfo.transform.gameObject);

                var tr = hitInfo.transform;

                // The parent search is tried first. info can still be null, and SetInfo treats
                // that like a miss.
                var info = tr.GetComponentInParent<IslandInfo>() ?? tr.GetComponent<IslandInfo>();

                infoPanel.SetInfo(info);

            }
            else
            {
                infoPanel.SetInfo(null);
            }
        }
    }

}
