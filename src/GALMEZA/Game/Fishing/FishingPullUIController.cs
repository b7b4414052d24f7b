/*
 * Drives the pull panel of the fishing screen. On activation it centres the rotating image during
 * the tutorial, or places it at a random offset otherwise. Pull hides the tip and hands control to
 * FishingSystem.PullBtn. Each SetTip call restarts a one-second coroutine that turns the tip back
 * on, and that call schedules the next one.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using GALMEZA.Portable.UI;

namespace GALMEZA.Game.Fishing
{
    public class FishingPullUIController : UIController
    {
        [SerializeField]
        RectTransform rotateImage;
        [SerializeField]
        GameObject tip;
        [SerializeField]
        Vector4 randomLimitsVector2;
        IEnumerator _retip;

        public override void OnActivate(bool state)
        {
            if (!state)
                return;
            if (Patterns.Singleton<FishingSystem>.Instance.IsTutorial)
                rotateImage.localPosition = Vector3.zero;
            else
                Randomize();
        }

        public void Pull()
        {
            SetTip(false);
            Patterns.Singleton<FishingSystem>.Instance.PullBtn();
        }

        /// <summary>
        /// Only one Retip coroutine runs at a time, because the previous one is stopped before a
        /// new one starts.
        /// </summary>
        public void SetTip(bool state)
        {
            tip.SetActive(state);
            if (_retip != null)
                StopCoroutine(_retip);
            _retip = Retip();
            StartCoroutine(_retip);
        }

        IEnumerator Retip()
        {
            yield return new WaitForSeconds(1f);
            SetTip(true);
        }

        void Randomize()
        {
            // This resets localPosition before anchoredPosition is set, so the random offset
            // stays on the final position.
            rotateImage.localPosition = Vector3.zero;
            rotateImage.anchoredPosition = new Vector3(UnityEngine.Random.Range(randomLimitsVector2.x, randomLimitsVector2.y), UnityEngine.Random.Range(randomLimitsVector2.z, randomLimitsVector2.w));
        }
    }
}
