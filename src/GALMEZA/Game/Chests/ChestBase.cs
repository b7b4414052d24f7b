using GALMEZA.Game.Interact;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Chests
{
    /// <summary>
    /// A placed storage container; it holds up to capacity records, kept as chest records under
    /// the handler id of its InstanceSave. Using it opens the chest screen.
    /// </summary>
    public class ChestBase : InteractableBase
    {
        public int capacity;
        [SerializeField] private InstanceSave _instanceSave;

        public InstanceSave InstanceSave => _instanceSave;

        public override bool IsActive => gameObject.activeInHierarchy;

        public override void Use()
        {
            SingletonMonoBehaviour<ChestController>.Instance.Open(this);
        }
    }
}
