/*
 * Turns the "Screen Touch" button from CnControls into tap and long-press events that carry the
 * touch position. Update records when the press started and tracks the position. On release it
 * compares the press time with touchTimeDelta to choose which event to raise, then resets both
 * values.
 */
using UnityEngine;
using CnControls;
using GALMEZA.Portable.Singletons;
using System;

public class UserControl : AutoSingletonMonoBehaviour<UserControl>
{
    [SerializeField]
    private Vector3 _touchPossition = Vector3.zero;

    /// <summary>
    /// Time.time when the current press began. 0 means no press is in progress.
    /// </summary>
    private float touchTime = 0;
    public const float touchTimeDelta = 0.17f;
    public const string ScreenTouchButtonName = "Screen Touch";

    public static event Action<Vector3> OnClicked;
    public static event Action<Vector3> OnLongClick;

    void Update()
    {
        if (CnInputManager.GetButton(ScreenTouchButtonName))
        {
            if (touchTime == 0)
                touchTime = Time.time;

            _touchPossition = CnInputManager.GetButtonPossition(ScreenTouchButtonName);
        }
        else
        {
            if (_touchPossition == Vector3.zero)
            {
                // The start time is cleared only when no touch is pending, so a release still
                // waiting to be handled keeps its start time.
                touchTime = 0;
            }
        }

        if (_touchPossition != Vector3.zero)
        {
            if (CnInputManager.GetButtonUp(ScreenTouchButtonName))
            {
                // One frame is added as tolerance. For a press at 10.00 and deltaTime 0.016, a
                // release before 10.186 raises OnClicked, and a release at 10.30 raises
                // OnLongClick.
                if (touchTime + UserControl.touchTimeDelta + Time.deltaTime > Time.time)
                {
                    if (OnClicked != null)
                    {
                        OnClicked(_touchPossition);
                    }
                }
                else
                {
                    if (OnLongClick != null)
                    {
                        OnLongClick(_touchPossition);
                    }
                }

                _touchPossition = Vector3.zero;
                touchTime = 0;
            }
        }
    }
}
