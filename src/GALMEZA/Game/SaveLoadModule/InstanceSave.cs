using UnityEngine;

namespace GALMEZA.Game.SaveLoadModule
{
    /// <summary>
    /// The object's own key in saves: a handler id that stays the same from one start to the next,
    /// and the scene it belongs to.
    /// </summary>
    public class InstanceSave : MonoBehaviour
    {
        [SerializeField] private int _handlerId;
        [SerializeField] private string _scene;

        public int HandlerId { get { return _handlerId; } set { _handlerId = value; } }
        public string Scene { get { return _scene; } set { _scene = value; } }

        private void Awake()
        {
            // Added at run time or pooled: no id was given in the scene.
            if (HandlerId == 0)
            {
                InitializeEditor();
            }
        }

        /// <summary>
        /// Sets the id from the scene, the object's path and its position, which are the same at
        /// every start.
        /// </summary>
        public void InitializeEditor()
        {
            Scene = gameObject.scene.name;
            int hash = 17;
            string path = name;
            for (var parent = transform.parent; parent; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            foreach (char c in Scene + "/" + path + transform.position)
            {
                hash = hash * 31 + c;
            }
            HandlerId = hash;
        }
    }
}
