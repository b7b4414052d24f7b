/*
 * Rescales a map icon with the map zoom: while enabled it listens to GlobalMapLook.OnHeightChange
 * and maps the height percent onto its own Scale range, then sets a uniform local scale.
 */
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class GlobalMapIconScaler : MonoBehaviour
    {
        public bool FollowPlayer = false;

        public RangedFloatValue Scale = new RangedFloatValue(10, 100, 100);

        public void OnEnable()
        {
            GlobalMapLook.OnHeightChange += OnChange;
        }

        public void OnDisable()
        {
            GlobalMapLook.OnHeightChange -= OnChange;
        }

        public void OnChange(float value)
        {
            Scale.Percents = value;
            transform.localScale = Vector3.one * Scale.CurrentValue;
        }
    }
}
