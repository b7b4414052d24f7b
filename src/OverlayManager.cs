/*
 * Holds one inspector-assigned UI Image, FadeImage, on a component derived from the project's
 * generic Singleton base.
 */
using PG.Constants;
using PG.Constants.PostProcess;
using PG.Constants.Settings;
using PG.Events;
using PG.Patterns;
using PG.Portable.Background.Coroutines;
using PG.Portable.Events;
using PG.Portable.Tween;
using PG.Utils.Services;
using PG.Utils.Services.Abstract;
using UnityEngine;
using UnityEngine.UI;

public class OverlayManager : Singleton<OverlayManager>
{
    public Image FadeImage;
}
