/*
 * Axis-aligned box zone sized by the object's world scale and offset by Pivot in scaled units,
 * used for containment checks and for random points inside it.
 */
using GALMEZA.Patterns;
using UnityEngine;

public class GameZone : MonoBehaviour
{
    public Vector3 Pivot;
    public Bounds Bounds;

    [ContextMenu("InitializeBounds")]
    public void InitializeBounds()
    {
        // Example: position (10,0,0), lossyScale (4,2,4) and Pivot (0.5,0,0) give centre (12,0,0)
        // and size (4,2,4).
        Bounds.center = transform.position + Vector3.Scale(Pivot, transform.lossyScale);
        Bounds.size = transform.lossyScale;
    }

    public bool Check(Vector3 position)
    {
        return Bounds.Contains(position);
    }
    /// <summary>
    /// Bounds is recomputed only on validation or from the context menu, so moving the object at
    /// runtime does not move it.
    /// </summary>
    public void OnValidate()
    {
        InitializeBounds();
    }

    public Vector3 GetRandomPosition()
    {
        return Base.Random(Bounds.min, Bounds.max);
    }
}
