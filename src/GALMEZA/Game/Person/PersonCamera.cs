using System;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    /// <summary>
    /// The player's first-person camera: its tilt up and down, and the ray through the middle of
    /// the view.
    /// </summary>
    [Serializable]
    public class PersonCamera
    {
        public Camera Camera;
        public float MaxTilt = 80f;
        private float _tilt;

        public void SetActive(bool state)
        {
            Camera.gameObject.SetActive(state);
        }

        public Ray GetRay()
        {
            return new Ray(Camera.transform.position, Camera.transform.forward);
        }

        /// <summary>
        /// Tilts by the degrees given, within MaxTilt up or down.
        /// </summary>
        public void Tilt(float degrees)
        {
            if (!Camera)
            {
                return;
            }
            _tilt = Mathf.Clamp(_tilt + degrees, -MaxTilt, MaxTilt);
            var angles = Camera.transform.localEulerAngles;
            Camera.transform.localEulerAngles = new Vector3(_tilt, angles.y, angles.z);
        }
    }
}
