// Stand-in for the Unity engine (UnityEngine): the camera's projection of a world point onto the
// screen, the inverse of ScreenPointToRay.
using System;

namespace UnityEngine
{
    public partial class Camera
    {
        /// <summary>The point in pixels from the bottom left; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = local.x / local.z / (tan * pixelWidth / pixelHeight);
            float y = local.y / local.z / tan;
            return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, local.z);
        }
    }
}
