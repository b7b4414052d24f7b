using System.Collections.Generic;
using GALMEZA.Patterns;
using UnityEngine;

namespace GALMEZA.Game.Environment
{
    /// <summary>
    /// Keeps the environment objects that announce themselves active and answers which of them
    /// are near a point.
    /// </summary>
    public class EnvironmentManager : Singleton<EnvironmentManager>
    {
        private readonly List<EnvironmentObject> _objects = new List<EnvironmentObject>();
        private readonly List<EnvironmentObject> _found = new List<EnvironmentObject>();

        private void OnEnable()
        {
            EnvironmentObject.OnEnvironmentSetActive += SetActive;
        }

        private void OnDisable()
        {
            EnvironmentObject.OnEnvironmentSetActive -= SetActive;
        }

        private void SetActive(EnvironmentObject environmentObject, bool state)
        {
            _objects.Remove(environmentObject);
            if (state)
            {
                _objects.Add(environmentObject);
            }
        }

        /// <summary>
        /// The active objects within the radius of the centre, the centre's own excluded. The same
        /// list is given back on each call.
        /// </summary>
        public List<EnvironmentObject> GetEnvironment(Transform center, float radius)
        {
            _objects.RemoveAll(x => !x);
            _found.Clear();
            foreach (var environmentObject in _objects)
            {
                if (environmentObject.transform != center && environmentObject.gameObject.activeInHierarchy
                    && Vector3.Distance(environmentObject.transform.position, center.position) <= radius)
                {
                    _found.Add(environmentObject);
                }
            }
            return _found;
        }
    }
}
