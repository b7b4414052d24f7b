/*
 * Plays a one-shot clip each time ShopManager raises OnShopActivate, and is subscribed only while
 * the component is enabled.
 */
using GALMEZA.Game.Shop;
using UnityEngine;

public class SoundEventsListenet : MonoBehaviour
{
    public AudioSource _source;

    public AudioClip _shopAudioClip;

    /// <summary>
    /// Reset runs in the editor when the component is added or reset, and fills _source from the
    /// same object.
    /// </summary>
    private void Reset()
    {
        _source = GetComponent<AudioSource>();
    }


    private void OnEnable()
    {
        ShopManager.OnShopActivate += ListenShop;
    }

    private void OnDisable()
    {
        ShopManager.OnShopActivate -= ListenShop;
    }

    private void ListenShop()
    {
        _source.PlayOneShot(_shopAudioClip);
    }
}
