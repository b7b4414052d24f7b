/*
 * Moves the world map camera rig. Pinch input changes the height as a percent of the Hieght range
 * and raises OnHeightChange. Drag input pans LookRoot inside a clamped box, but only when no pinch
 * is active. The height becomes the FollowTarget offset along -Z.
 */
using System;
using GALMEZA.Patterns;
using UnityEngine;
using GALMEZA.Reusable;
using GALMEZA.Services.Analytics;

public class GlobalMapLook : MonoBehaviour
{
    public Transform LookRoot;
    public FollowTarget FollowTarget;
    
    public string PinchAxis = "Map Pinch";
    public string Horizontal = "Map Screen Touch X";
    public string Vertical = "Map Screen Touch Y";
    public float Sens = 10f;

    public Vector3 ClampRoot = new Vector3(-200, 0, 0);
    public Vector3 ClampSize = new Vector3(3000, 10000, 2500);

    Vector3 NeedPosition = new Vector3(200, 1400, 1900);

    public RangedFloatValue Hieght = new RangedFloatValue(200, 1200, 1200);

    public void SetFocus(Vector3 target)
    {
        NeedPosition.x = target.x;
        NeedPosition.z = target.z;
    }

    public static event Action<float> OnHeightChange;
    public void SetHieght(float v)
    {
        // The event carries the new percent and fires only when it differs from the current one.
        if (Hieght.Percents != v)
        {
            if (OnHeightChange != null)
            {
                OnHeightChange(v);
            }
        }
        Hieght.Percents = v;
        FollowTarget.Offset = - Vector3.forward * Hieght.CurrentValue;
    }

    void OnEnable()
    {
        // Panning resumes from wherever LookRoot is when the map is enabled.
        NeedPosition = LookRoot.transform.position;
    }
    void OnDisable()
    {
    }

    public void Update()
    {
        // Pinch speed is the axis value times deltaTime times 100, in percent units.
        SetHieght(Hieght.Percents + CnControls.CnInputManager.GetAxis(PinchAxis) * Time.deltaTime * 100);
        if (CnControls.CnInputManager.GetAxis( PinchAxis) == 0)
        {
            // The input is negated, so the root moves against the touch axis direction, by Sens
            // units per unit of axis.
            NeedPosition += -CnControls.CnInputManager.GetAxis(Vertical) * Vector3.forward * Sens;
            NeedPosition += -CnControls.CnInputManager.GetAxis(Horizontal) * Vector3.right * Sens;
            NeedPosition = Base.Clamp(NeedPosition, ClampRoot, ClampSize);
            LookRoot.transform.position = NeedPosition;
        }


    }
}
