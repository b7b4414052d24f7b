using System;
using System.Linq;
using GALMEZA.Game.Environment;
using GALMEZA.Portable.Pool;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    /// <summary>
    /// A projectile: an arrow or bolt launched at a target, or a fishing cork thrown in an arc. It
    /// moves each frame and stops at the first collider its path meets, reporting it to the
    /// launcher.
    /// </summary>
    public class ArrowScript : MonoBehaviour
    {
        [SerializeField] private float _speed = 30f;
        [SerializeField] private float _gravity;
        [SerializeField] private float _lifeTime = 5f;

        private Vector3 _velocity;
        private Vector3? _aim;
        private EnvironmentObject _target;
        private Vector3 _localHitPoint;
        private int _layerMask = ~0;
        private float _flightTime;
        private bool _flying;
        private bool _thrown;
        private Action<Transform> _onHit;
        private LineRenderer _line;

        /// <summary>
        /// The speed (units per second) and the share of the world's gravity of a throw.
        /// </summary>
        public void Initialize(float speed, float gravity)
        {
            _speed = speed;
            _gravity = gravity;
        }

        /// <summary>
        /// Flies straight at the point of the target (in its local space, so a moving target is
        /// followed), or straight ahead without one; onHit gets what it hit, or null when it hit
        /// nothing in its lifetime.
        /// </summary>
        public void LaunchTo(EnvironmentObject target, Vector3 localHitPoint, Action<Transform> onHit)
        {
            _target = target;
            _localHitPoint = localHitPoint;
            _velocity = transform.forward * _speed;
            _layerMask = ~0;
            _thrown = false;
            Fly(onHit);
        }

        /// <summary>
        /// Throws in an arc along the direction, meeting only colliders on the mask's layers;
        /// onLand gets the transform it landed on, or its own when it landed on nothing.
        /// </summary>
        public void StartThrow(Vector3 direction, int layerMask, Action<Transform> onLand)
        {
            _target = null;
            _velocity = direction.normalized * _speed;
            _layerMask = layerMask;
            _thrown = true;
            Fly(onLand);
        }

        /// <summary>
        /// Draws the line through the points (the fishing line from the cork to the rod).
        /// </summary>
        public void LineSetActive(Vector3[] points)
        {
            if (_line == null)
            {
                _line = GetComponentInChildren<LineRenderer>();
            }
            if (_line == null)
            {
                return;
            }
            _line.positionCount = points.Length;
            _line.SetPositions(points);
        }

        private void Fly(Action<Transform> onHit)
        {
            _onHit = onHit;
            _flightTime = 0;
            _flying = true;
        }

        private void Update()
        {
            if (!_flying)
            {
                return;
            }
            _flightTime += Time.deltaTime;
            if (_target)
            {
                _velocity = (_target.transform.TransformPoint(_localHitPoint) - transform.position).normalized * _speed;
            }
            _velocity += Vector3.down * (9.81f * _gravity * Time.deltaTime);
            var step = _velocity * Time.deltaTime;

            // The nearest collider along this frame's path, the projectile's own left out.
            var hit = Physics.RaycastAll(new Ray(transform.position, step), step.magnitude, _layerMask)
                .Where(x => !x.transform.IsChildOf(transform))
                .OrderBy(x => x.distance)
                .FirstOrDefault();
            if (hit.collider != null)
            {
                transform.position = hit.point;
                // An arrow sticks in what it hit.
                transform.SetParent(hit.transform);
                Land(hit.transform);
                return;
            }
            transform.position += step;
            if (_flightTime < _lifeTime)
            {
                return;
            }
            // A thrown cork rests where it is; an arrow that met nothing goes back to the pool.
            if (_thrown)
            {
                Land(transform);
                return;
            }
            Land(null);
            SmartPool.Instance.Despawn(gameObject);
        }

        private void Land(Transform hit)
        {
            _flying = false;
            _target = null;
            Debug.Log("[ArrowScript] -> " + name + " hit " + (hit && hit != transform ? hit.name : "nothing"));
            _onHit?.Invoke(hit);
        }
    }
}
