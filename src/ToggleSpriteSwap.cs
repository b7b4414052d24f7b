/*
 * Shows the on or off sprite on the target image according to the given toggle's isOn state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteSwap : MonoBehaviour
{
    [SerializeField]
    private Image tergetGraphic;
    [SerializeField]
    private Sprite on;
    [SerializeField]
    private Sprite off;
    public void SetSprite(Toggle toggle)
    {
        tergetGraphic.sprite = toggle.isOn ? on : off;
    }
}
