/*
 * Lets the player sleep at this spot. Using it fades the screen to black, stores the player's
 * position as the respawn point, advances the day cycle and fades back.
 */
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using System.Collections;
using UnityEngine;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using UnityEngine.UI;
using GALMEZA.Game.Interact;
using GALMEZA.Base.Sound;

public class SleepingPlaceInteractable : InteractableBase
{
    IEnumerator _sleep;
    public Transform layingPosition;

    public override IconPath IconName => IconPath.SleepIcon;

    /// <summary>
    /// Stays inactive while a sleep coroutine runs. Sleep clears _sleep only at its end, so a
    /// second sleep cannot start during one.
    /// </summary>
    public override bool IsActive => enabled && gameObject.activeInHierarchy && _sleep == null;

    public override float InteractTime => 0.25f;

    public override void Use()
    {
       
        _sleep = Sleep();
        StartCoroutine(_sleep);
    }

    IEnumerator Sleep()
    {
        var overlay = OverlayManager.Instance.FadeImage;
        
        overlay.gameObject.SetActive(true);
        overlay.color = Color.clear;
   
        yield return overlay.ColorFade( Color.black, 1 );

        SetSpawnPoint();
        // A quarter of the day cycle's MaxValue is passed to ProgressStats, and its return value
        // is what gets added. With MaxValue 24, the request would be 6.
        var possibleTime = PlayerStats.Instance.ProgressStats(SingletonMonoBehaviour<DayCycleManager>.Instance.DayCycle.MaxValue * 0.25f);
        SingletonMonoBehaviour<DayCycleManager>.Instance.DayCycle.AddUnclamped(possibleTime);

        yield return overlay.ColorFade(Color.clear, 1 );

        overlay.gameObject.SetActive(false);
        _sleep = null;
    }

    public void SetSpawnPoint()
    {
        SingletonMonoBehaviour<GameOverManager>.Instance.SetRaspawnPosition(SingletonMonoBehaviour<PersonInput>.Instance.transform.position);
    }

    void OnEnable()
    {
        GALMEZA.Patterns.Base.SetLayerRecursive(gameObject, 29);
    }


    public void SetLaying()
    {
        
    }
}
