/*
 * Tracks which boat is in use by listening to BoatController.OnSetActive while enabled, and points
 * the follow target at a boat when that boat activates. The first active boat is kept until that
 * same boat reports it is inactive.
 */
using UnityEngine;
using GALMEZA.Game.Interact;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.Boating
{
    public class BoatManager : SingletonMonoBehaviour<BoatManager>
    {
        public BoatController boatController;
        public FollowTarget _PointerRoot;
        

        void Awake()
        {
            if(_PointerRoot)
            {
                _PointerRoot.gameObject.SetActive(true);
            }
            SetActive(null, false);
        }

        void OnEnable()
        {
            BoatController.OnSetActive += SetActive;
        }

        void OnDisable()
        {
            BoatController.OnSetActive -= SetActive;
        }

        public void SetActive(BoatController bc, bool state)
        {
            if (state) 
            {
                // Another boat activating does not replace the kept boat, although the pointer
                // still moves to the new one.
                if (boatController == null) boatController = bc;
                if(_PointerRoot)
                {
                    _PointerRoot.gameObject.SetActive(true);
                    _PointerRoot.TargetTransform = bc.transform;
                }
            }
            else
            {
                if (bc == boatController) boatController = null;
            }
        }
    }
}
