// Stand-in for the Unity engine (UnityEngine.UI.HorizontalLayoutGroup): lays its active children out
// in a row from the left edge of its rect, `spacing` apart, as the layout rebuild does before a frame
// is drawn; and a RectTransform added to an object takes the place of its Transform, as in the engine.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : EventSystems.UIBehaviour
    {
        public float spacing = 100;

        void LateUpdate()
        {
            float x = ((RectTransform)transform).rect.x + spacing / 2;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                child.localPosition = new Vector3(x, 0, 0);
                x += spacing;
            }
        }
    }
}

namespace UnityEngine
{
    public partial class Transform
    {
        /// <summary>A RectTransform in this one's place in the hierarchy, with its local values.</summary>
        internal RectTransform ToRect()
        {
            var rect = new RectTransform { _gameObject = _gameObject, localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = rect;
            rect._parent = _parent;
            foreach (var child in _children)
            {
                child._parent = rect;
                rect._children.Add(child);
            }
            return rect;
        }
    }
}
