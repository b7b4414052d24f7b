// Stand-in for the Unity engine (UnityEngine): the hierarchy's order, in which Find meets objects of
// the same name: roots in the order they were made, children in their sibling order.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class GameObject
    {
        static bool Before(Transform a, Transform b)
        {
            List<int> x = Order(a), y = Order(b);
            for (int i = 0; i < x.Count && i < y.Count; i++)
                if (x[i] != y[i]) return x[i] < y[i];
            return x.Count < y.Count;
        }

        static List<int> Order(Transform t)
        {
            var order = new List<int>();
            for (; t.parent != null; t = t.parent) order.Insert(0, t.GetSiblingIndex());
            order.Insert(0, Engine.Live.ToList().IndexOf(t.gameObject));
            return order;
        }
    }
}
