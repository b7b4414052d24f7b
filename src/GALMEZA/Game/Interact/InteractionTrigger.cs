/*
 * Tracks interactables near a singleton point and highlights the nearest one. Each frame it
 * gathers enabled, active InteractableBase components from layer 29 colliders inside a sphere. It
 * drops tracked entries that left range or became inactive, adds new ones in range, then picks the
 * closest tracked one. Setting Closest moves the highlight from the old object to the new one.
 * Spawn and Disable are public, so ScreenUseController can add an object directly when an
 * interaction starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Interact
{
    public class InteractionTrigger : SingletonMonoBehaviour<InteractionTrigger>
    {
        const float DEFAULT_RANGE = 2.5f;

        [SerializeField]
        float _interactRange = DEFAULT_RANGE;

        public float InteractRange { get => _interactRange; set => _interactRange = value; }

        public override void Awake()
        {
            base.Awake();
            // Ten-slot buffer for the overlap query; colliders beyond ten in one query are not
            // seen.
            _dirtyColliders = new Collider[10];
        }

        List<InteractableBase> _spawned = new List<InteractableBase>();

        InteractableBase _closest;

        public InteractableBase Closest
        {
            get
            {
                return _closest;
            }
            private set
            {
                // Highlights change only on a real change, so assigning the same object every
                // frame does not relight it.
                if (value != _closest)
                {

                    if (_closest != null)
                    {
                        _closest.UnHightlight();
                    }
                   

                    if (value != null)
                    {
                        value.HightLight();
                    }
                }
                _closest = value;
            }
        }

        public Vector3 WorldPosition => transform.position;

        void Update()
        {
            CheckColliders();
            Closest = WorldPosition.Closest(_spawned);
        }

        public Vector3 Center => transform.position;

        /// <summary>
        /// The overlap sphere uses half the range, while IsNear uses the full range. With 2.5, a
        /// collider is found within 1.25 and is dropped once its transform is more than 2.5 away.
        /// </summary>
        public float Raduis => InteractRange / 2f;

        List<InteractableBase> _dirtyInteractables = new List<InteractableBase>();

        [SerializeField]
        Collider[] _dirtyColliders = new Collider[10];

        public void Spawn(InteractableBase interactable)
        {
            if (!_spawned.Contains(interactable))
            {
                // Fires only for an object newly added to the list.
                if(OnIconAdded != null)
                    OnIconAdded();
                _spawned.Add(interactable);
            }
        }
        
        public void Disable(InteractableBase interactable)
        {
            if (_spawned.Contains(interactable))
            {
                // Unhighlighted on removal so an object that leaves range does not stay lit.
                interactable.UnHightlight();
                _spawned.Remove(interactable);
            }
        }
        
        public static event Action OnIconAdded = () => { };

        void CheckColliders()
        {

            for (int i = 0; i < _dirtyColliders.Length; i++)
                _dirtyColliders[i] = null;

            // The mask 1 << 29 matches only layer 29, and trigger colliders are included.
            Physics.OverlapSphereNonAlloc(Center, Raduis, _dirtyColliders, 1 << 29, QueryTriggerInteraction.Collide);
            
            _dirtyInteractables.Clear();

            foreach (var col in _dirtyColliders)
            {
                if (col == null) continue;
                // Searches the collider's object and its parents, so a collider on a child part
                // still finds the component; reading IsActive also runs state selection on state
                // machines.
                var finded = col.GetComponentsInParent<InteractableBase>().Where(x => x != null && x.enabled && x.IsActive).ToArray();
                _dirtyInteractables.AddRange(finded);
            }      

            // Walked from the end, because Disable removes from the list being walked.
            for (int i = _spawned.Count - 1; i >= 0; i--)
            {
                // An entry is dropped by distance or by turning inactive, even if its collider is
                // still inside the sphere.
                if(!IsNear(_spawned[i]) || !_spawned[i].IsActive)
                    Disable(_spawned[i]);
            }
            
            for (int i = 0; i < _dirtyInteractables.Count; i++)
            {
                // Spawn skips objects already tracked, so an object reached through several
                // colliders is added once.
                if(IsNear(_dirtyInteractables[i]))
                    Spawn(_dirtyInteractables[i]);
            }
          
        }

        /// <summary>
        /// Measures between transform positions, not collider bounds.
        /// </summary>
        public bool IsNear(InteractableBase interactable) =>
            Vector3.Distance(interactable.transform.position, WorldPosition) <= InteractRange;

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green / 2f;
            Gizmos.DrawWireSphere(Center, Raduis);
        }
    }
}
