using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot with a second text under its title: the description of what it shows.
/// </summary>
public class DesciptedUISlot : SimpleUISlot
{
    [SerializeField] private Text _descriptionText;

    public void SetDescription(string description)
    {
        if (_descriptionText)
        {
            _descriptionText.text = description;
        }
        if (!string.IsNullOrEmpty(description))
        {
            Debug.Log($"[DesciptedUISlot] -> {description}");
        }
    }

    public override void Clear()
    {
        base.Clear();
        SetDescription(string.Empty);
    }
}
