// Stand-in for the Unity engine (UnityEngine): colliders, the physics queries (overlap box and
// sphere, raycasts, sphere casts) against the colliders' world bounds, the editor's Gizmos (they draw nothing),
// and the camera's screen ray. Nothing is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Physics queries test each enabled collider's world axis-aligned bounds, filtered by layer
    /// mask and trigger setting, rather than its real shape. Raycasts and sphere casts collect
    /// every hit within range, and the single-hit forms pick the nearest one.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    /// <summary>
    /// A plain Collider's bounds here are an empty box at its position, unlike Unity, where the
    /// bounds cover the collider's actual shape.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The world-space box around the collider (rotation is not taken into account).</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 _direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
        public Vector3 direction { get => _direction; set => _direction = value.normalized; }
        public Vector3 GetPoint(float distance) => origin + _direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>
        /// This is always the collider's own transform here, while Unity gives the attached
        /// Rigidbody's transform when there is one.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
    }

    public static partial class Physics
    {
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>The enabled colliders of active objects on the mask's layers.</summary>
        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers)
        {
            bool withTriggers = triggers == QueryTriggerInteraction.Collide || triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (withTriggers || !c.isTrigger));
        }

        static int Fill(IEnumerable<Collider> found, Collider[] results)
        {
            int count = 0;
            foreach (var c in found)
            {
                if (count == results.Length) break;
                results[count++] = c;
            }
            return count;
        }

        /// <summary>The colliders whose bounds meet the box (its orientation is not taken into account).</summary>
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var box = new Bounds(center, halfExtents * 2f);
            return Fill(Colliders(layerMask, queryTriggerInteraction).Where(c => c.bounds.Intersects(box)), results);
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Fill(Colliders(layerMask, queryTriggerInteraction).Where(c => Distance(c.bounds, position) <= radius), results);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, QueryTriggerInteraction.UseGlobal))
            {
                if (Intersect(ray, c.bounds, out float distance) && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) });
            }
            return hits.ToArray();
        }

        /// <summary>A sphere swept along the ray meets the colliders whose bounds, grown by the radius, the ray enters.</summary>
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
            {
                var b = c.bounds;
                b.extents += Vector3.one * radius;
                if (Intersect(ray, b, out float distance) && distance <= maxDistance)
                {
                    var centre = ray.GetPoint(distance);
                    hits.Add(new RaycastHit { collider = c, distance = distance, point = Vector3.Max(c.bounds.min, Vector3.Min(c.bounds.max, centre)) });
                }
            }
            return hits.ToArray();
        }

        /// <summary>The nearest hit of SphereCastAll.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = SphereCastAll(ray, radius, maxDistance, layerMask, queryTriggerInteraction).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        static float Distance(Bounds b, Vector3 p) => Vector3.Distance(p, Vector3.Max(b.min, Vector3.Min(b.max, p)));

        /// <summary>Slab test: where the ray enters the box, 0 when it starts inside.</summary>
        static bool Intersect(Ray ray, Bounds b, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ray.direction[i]) < 1e-8f)
                {
                    if (ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray that starts inside a box hits it at distance 0 here, whereas Unity's raycasts
            // do not report colliders that the ray starts inside.
            distance = near;
            return near <= far;
        }
    }

    /// <summary>The editor's scene-view drawing; nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public partial class Camera
    {
        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// These are fixed and settable here, whereas in Unity pixelWidth and pixelHeight are
        /// read-only and follow the screen or target texture.
        /// </summary>
        public int pixelWidth { get; set; } = 1920;
        public int pixelHeight { get; set; } = 1080;

        /// <summary>The ray from the camera through a screen point (pixels from the bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / pixelWidth * 2f - 1f) * tan * pixelWidth / pixelHeight;
            float y = (position.y / pixelHeight * 2f - 1f) * tan;
            return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1f)));
        }
    }
}
