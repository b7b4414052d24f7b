/*
 * Every WAIT seconds (also in edit mode), counts non-trigger colliders on one physics layer inside
 * a box placed relative to this object and keeps _root active only while that box is empty. Update
 * writes the result to Count, and OnDrawGizmos reads Count to tint the box gizmo. Nothing happens
 * until _root is assigned.
 */
using UnityEngine;
using PG.Patterns;
using PG.Mastermind;
using UnityEngine.AI;
using PG.Portable.Tween;
using PG.Utils;
using PG.Constants.Events;
using PG.Portable.Events;
using PG.Utils.Services.Abstract;
using PG.Utils.Services;
using PG.Constants.Settings;
using PG.Constants;
using PG.Utils.Glow;
using PG.Constants.Prefab;

[ExecuteInEditMode]
public class CheckCollider : MonoBehaviour
{
    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private Vector3 _bounds;

    [SerializeField]
    private Vector3 _offset;

    /// <summary>
    /// Fixed three-slot buffer, so Count never exceeds 3; only zero versus non-zero matters here.
    /// </summary>
    private Collider[] _colliders = new Collider[3];

    private readonly WaitForSeconds _second = new WaitForSeconds(1f);

    public int DefaultValue;

    public Layers.PhysicLayers PhysicLayers = Layers.PhysicLayers.Ground;

    public int Count;

    private float _lastframe;

    private const float WAIT = 1f;

    public void Update()
    {
        if (!_root)
        {
            return;
        }

        // _lastframe starts at 0, so the first query runs once Time.time reaches 1.
        if (Time.time < _lastframe + WAIT)
        {
            return;
        }

        _lastframe = Time.time;

        // The centre is shifted by half of _bounds, so the box's minimum corner sits at position +
        // _offset; e.g. _bounds (2,4,2) gives centre position + (1,2,1) + _offset with
        // half-extents (1,2,1).
        Count =   Physics.OverlapBoxNonAlloc(
            transform.position + _bounds / 2 + _offset,
            _bounds / 2,
            _colliders,
            Quaternion.identity,
            1 << (int)PhysicLayers,
            QueryTriggerInteraction.Ignore);

        _root.SetActive(Count == 0);
    }

    private void OnDrawGizmos()
    {
        if (_root&& _root.activeInHierarchy)
        {
            if(Count == 0)
            {
                // Subtracting 0.8 of black lowers alpha from 1 to 0.2, making the cube
                // translucent.
                Gizmos.color = Color.green - Color.black * 0.8f;

            }
            else
            {
                Gizmos.color = Color.red - Color.black * 0.8f;
            }
            // DrawCube takes full size while the overlap query took half-extents, so both describe
            // the same box.
            Gizmos.DrawCube(transform.position + _bounds / 2 + _offset, _bounds);
        }
    }
}
