// Stand-in for the Unity engine (UnityEngine): the built-in primitive shapes, made as plain objects
// named after their shape (nothing is drawn).
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }

    public partial class GameObject
    {
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }
}
