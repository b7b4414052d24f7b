/*
 * Colours a slot's border image by tier. The caller passes a show flag and a tier index, and the
 * index picks an entry from the TirColors array.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Game.UI;

public class BorderUIModule : SimpleUIModule
{
    [SerializeField, Header("Border")]
    private Image _border;

    /// <summary>
    /// Each tier index maps to one entry. Colours are added channel by channel, so tier 1, grey
    /// (0.5, 0.5, 0.5, 1) plus green (0, 1, 0, 1), gives (0.5, 1.5, 0.5, 2).
    /// </summary>
    public Color[] TirColors = new Color[]
    {
        Color.white,
        Color.grey + Color.green,
        Color.grey + Color.yellow,
        Color.grey + Color.cyan,
        Color.grey + Color.blue  + Color.cyan / 2,
        Color.grey + Color.blue,
        Color.grey + Color.magenta,
        Color.grey + Color.red + Color.grey / 3,
        Color.grey + Color.red + Color.grey / 2,
        Color.grey + Color.red,
        Color.grey + Color.black,
    };

    /// <summary>
    /// Run from the inspector's context menu to put the array back to the same table the field
    /// starts with.
    /// </summary>
    [ContextMenu("DefaultColor")]
    public void DefaultColor()
    {
        this.TirColors = new Color[]
    {
        Color.white,
        Color.grey + Color.green,
        Color.grey + Color.yellow,
        Color.grey + Color.cyan,
        Color.grey + Color.blue  + Color.cyan / 2,
        Color.grey + Color.blue,
        Color.grey + Color.magenta,
        Color.grey + Color.red + Color.grey / 3,
        Color.grey + Color.red + Color.grey / 2,
        Color.grey + Color.red,
        Color.grey + Color.black,
    };
    }

    public void Border(bool state, int tir = 0)
    {
        if (_border)
        {
            _border.enabled = state;
            // When hidden, the border keeps its last colour.
            if (!state)
                return;

            // A negative tier shows the border with its current colour. A non-negative tier must
            // be less than TirColors.Length.
            if (tir >= 0)
            {
                _border.color = this.TirColors[tir];
            }
        }
    }

    public override void Clear()
    {
        base.Clear();
        // Clearing hides the border but leaves its colour unchanged.
        Border(false);
    }
}
