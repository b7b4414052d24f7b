using UnityEngine;

namespace GALMEZA.Game.Environment
{
    /// <summary>
    /// Shows the hit particles where a weapon strikes the object.
    /// </summary>
    public class ParticleEffector : MonoBehaviour
    {
        [SerializeField] private GameObject _particles;
        [SerializeField] private float _lifeTime = 2f;

        public void SpawnParticles(RaycastHit hit)
        {
            if (!_particles)
            {
                return;
            }
            Destroy(Instantiate(_particles, hit.point, Quaternion.identity), _lifeTime);
        }
    }
}
