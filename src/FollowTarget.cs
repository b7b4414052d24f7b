using UnityEngine;

/// <summary>
/// Keeps this object on its target: at the target's position plus the offset turned by the
/// target's rotation, and turned as the target is.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public Transform TargetTransform;
    public Vector3 Offset;

    void LateUpdate()
    {
        if (!TargetTransform)
        {
            return;
        }
        transform.rotation = TargetTransform.rotation;
        transform.position = TargetTransform.position + TargetTransform.rotation * Offset;
    }
}
