/*
 * Drives the "_Dissolve" shader float of every child renderer from 0 to 1 in a coroutine, one step
 * per frame, and only then runs the callback; OnEnable resets the value to 0.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GALMEZA.Game.Environment
{
    /// <summary>
    /// Dissolves the object's renderers over a time, then tells the caller; the object shows whole
    /// again when it is enabled.
    /// </summary>
    public class DissolveEffector : MonoBehaviour
    {
        private const string DISSOLVE_PROPERTY = "_Dissolve";

        [SerializeField] private float _duration = 1f;

        private void OnEnable()
        {
            SetDissolve(0f);
        }

        public void StartDisolve(Action onFinished)
        {
            StartCoroutine(Disolve(onFinished));
        }

        private IEnumerator Disolve(Action onFinished)
        {
            // The value is elapsed time over _duration: with 1 second and 0.25-second frames it
            // goes 0, 0.25, 0.5, 0.75; a duration of 0 or less skips the loop.
            for (float time = 0f; time < _duration; time += Time.deltaTime)
            {
                SetDissolve(time / _duration);
                yield return null;
            }

            // The loop stops below 1, so the full value is set here before the callback runs.
            SetDissolve(1f);
            onFinished?.Invoke();
        }

        private void SetDissolve(float value)
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            {
                if (renderer.material)
                {
                    renderer.material.SetFloat(DISSOLVE_PROPERTY, value);
                }
            }
        }
    }
}
