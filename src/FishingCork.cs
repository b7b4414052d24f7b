/*
 * Holds inspector-set trail and line renderers plus speed and gravity values, with no behavior of
 * its own.
 */
using UnityEngine;
public class FishingCork : MonoBehaviour
{
    public TrailRenderer _trail;
    public LineRenderer _line;
    public float speed = 0.75f;
    public float gravity = 0.1f;
}
