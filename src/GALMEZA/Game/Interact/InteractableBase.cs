/*
 * Base MonoBehaviour for objects the player can interact with. Subclasses override IsActive, icon,
 * menu name, interact time and Use, while this class supplies outline highlighting and the icon's
 * world position.
 */
using System;
using GALMEZA.Game.Environment;
using UnityEngine;

namespace GALMEZA.Game.Interact
{
    public class InteractableBase : MonoBehaviour, IInteractable, IComparable
    {


        public OutlineEffector _outlineEffector;

        [SerializeField]
        [Header("Interaction")]
        Vector3 Offset = Vector3.up;

        /// <summary>
        /// By default nothing is active and assignments are ignored, so subclasses that can be used
        /// must override it.
        /// </summary>
        public virtual bool IsActive { get => false; set { } }
        public virtual OutlineEffector OutlineEffector
        {
            get
            {
                if (_outlineEffector == null)
                {
                    _outlineEffector = GetComponent<OutlineEffector>();
                }

                return _outlineEffector;
            }
            set
            {
                _outlineEffector = value;
            }
        }

        public virtual void Initialize()
        {
        }

        public virtual void OnStateEnter()
        {

        }

 

        public virtual IconPath IconName => IconPath.TakeIcon;

        public virtual string MenuName => "NOT INITIALIZED";

        public virtual float InteractTime => 0;

        /// <summary>
        /// Logs a warning and does nothing when no OutlineEffector was assigned or found on this
        /// GameObject.
        /// </summary>
        public virtual void HightLight()
        {
            if (OutlineEffector == null)
            {
                Debug.LogWarning("No OutlineEffector " + gameObject.name);
                return;
            }
            OutlineEffector.SetOutline(true);
        }

        /// <summary>
        /// Offset defaults to one unit up, so the icon sits above the object's pivot.
        /// </summary>
        public Vector3 IconPosition => transform.position + Offset;

        public virtual void UnHightlight()
        {
            if (OutlineEffector == null && OutlineEffector == null)
            {
                Debug.LogWarning("No OutlineEffector " + gameObject.name);
                return;
            }
            OutlineEffector.SetOutline(false);
        }

        public virtual void Use()
        {
        }

        /// <summary>
        /// Every comparison returns 0, so a sort treats all interactables as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            return 0;
        }

        public bool Equals(InteractableBase other)
        {
            return this == other;
        }
    }
}
