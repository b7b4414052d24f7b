using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Renders at a share of the screen's own resolution.
/// </summary>
public class ResolutionManager : SingletonMonoBehaviour<ResolutionManager>
{
    private int _nativeWidth;
    private int _nativeHeight;

    protected override void OnAwake()
    {
        _nativeWidth = Screen.width;
        _nativeHeight = Screen.height;
    }

    /// <summary>
    /// The slider's value is the share of the native resolution.
    /// </summary>
    public void UpdateResolution(Slider slider)
    {
        Screen.SetResolution((int)(_nativeWidth * slider.value), (int)(_nativeHeight * slider.value), true);
        Debug.Log($"[ResolutionManager] -> Resolution {Screen.width}x{Screen.height}");
    }
}
