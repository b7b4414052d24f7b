/*
 * Shows a description text on a slot and empties it when the slot is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionUIModule : SimpleUIModule
{
    [Header("Description")]
    public Text Description;

    public void SetDescription(string text)
    {
        if (Description)
        {
            Description.text = text;
        }
    }

    public override void Clear()
    {
        base.Clear();
        if (Description)
            Description.text = string.Empty;
    }
}
