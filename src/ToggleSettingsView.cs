/*
 * Write-only view that sets a Toggle's state and then syncs its ToggleSpriteSwap sprite, so
 * settings code updates both in one assignment.
 */
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleSpriteSwap))]
[RequireComponent(typeof(Toggle))]
public class ToggleSettingsView : MonoBehaviour
{
    private Toggle toggleComponent;
    private ToggleSpriteSwap toggleSpriteSwap;
    public bool IsOn
    {
        set
        {
            // Components are fetched on the first set and cached; RequireComponent keeps both
            // present on the object.
            if (!toggleComponent) toggleComponent = GetComponent<Toggle>();
            if (!toggleSpriteSwap) toggleSpriteSwap = GetComponent<ToggleSpriteSwap>();
            toggleComponent.isOn = value;
            toggleSpriteSwap.SetSprite(toggleComponent);
        }
    }
}
