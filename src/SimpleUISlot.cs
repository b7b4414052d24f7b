/*
 * A reusable list or shop cell. It holds the text, icon, background, click callback and attached
 * modules. Init fills the slot, SetCallback sets what Click sends, and Clear resets everything,
 * including each module through its own Clear, so the slot can be reused.
 */
using GALMEZA.Game;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class SimpleUISlot : MonoBehaviour
{

    [SerializeField]
    public Button _button;
    public object OnClickData;
    public event Action<object> OnClick;

    [SerializeField]
    public Image SlotImage;
    [SerializeField]
    private Text SlotText;

    [SerializeField, Header("Background")]
    private Image BackgroundImage;

    public SimpleUIModule[] Modules;


    private bool _isEmpty = true;


    private void Reset()
    {
        // The GetComponentInChildren calls also search this object itself. The first Image found,
        // possibly a background, becomes SlotImage.
        _button = GetComponentInChildren<Button>();

        SlotImage = GetComponentInChildren<Image>();
        SlotText = GetComponentInChildren<Text>();

        // Only modules on this same object are collected, and Clear and GetModule use them in this
        // order.
        Modules = GetComponents<SimpleUIModule>();

        // Expects a child named "Background" that has an Image on it.
        BackgroundImage = transform.Find("Background").GetComponent<Image>();
    }

    public void SetInteractable(bool state)
    {
        _button.interactable = state;
        // Switches the button's transition back to colour tint each time, which undoes any other
        // transition mode set elsewhere.
        _button.transition = Selectable.Transition.ColorTint;
    }

    public void Init(string text = "", Sprite sprite = null, Color? color = null)
    {
        IsEmpty = false;
        SetText(text);
        SetIcon(sprite);
        // With no colour given, the icon is tinted white, which shows the sprite's own colours.
        SetIconColor(color ?? Color.white);
    }

    public void SetCallback(Action<object> onClickCallback, object onClickData = null)
    {
        // Assignment replaces any earlier handler instead of adding to it, so each slot has at
        // most one click callback.
        OnClick = onClickCallback;
        OnClickData = onClickData;
    }

    public void Click()
    {
        if (OnClick != null)
        {
            // The handler receives the data stored with it, for example an item record chosen when
            // the slot was filled.
            OnClick(OnClickData);
        }
        else
        {
            Debug.Log("[SimpleUiSlot] Slot Click Not Inited");
        }
    }
    public void SetIcon(Sprite sprite = null)
    {
        if (SlotImage)
        {
            // A null sprite hides the image instead of showing an empty white box.
            SlotImage.enabled = sprite != null;
            SlotImage.sprite = sprite;
        }
    }

    public void SetIconColor(Color color)
    {
        if (SlotImage)
        {
            SlotImage.color = color;
        }
    }

    public void SetText(string text = "")
    {
        if (SlotText)
        {
            // Empty or null text disables the Text component.
            SlotText.enabled = !string.IsNullOrEmpty(text);
            SlotText.text = text;
        }
    }

    public void SetTextColor(Color color)
    {
        if (SlotText)
        {
            SlotText.color = color;
        }
    }

    public void SetTextAligment(TextAnchor ta)
    {
        if (SlotText)
        {
            SlotText.alignment = ta;
        }
    }

    public Color BackdroundColor
    {
        set
        {

            if (BackgroundImage)
            {
                BackgroundImage.color = value;
            }
        }
    }

    public bool IsEmpty { get { return _isEmpty; } private set { _isEmpty = value; } }

    public virtual void Clear()
    {
        IsEmpty = true;
        SetText(string.Empty);
        SetIcon();
        SetIconColor(Color.white);
        SetInteractable(true);
        OnClick = null;
        OnClickData = null;
        SetTextColor(Color.white);
        BackdroundColor = Color.white;

        foreach (var module in Modules)
        {
            module.Clear();
        }
    }

    public T GetModule<T>() where T : SimpleUIModule
    {
        // Returns the first module assignable to T, so a derived type also matches. Returns null
        // when none matches.
        var module = Modules.FirstOrDefault(x => x is T);
        return module as T;
    }

    public void SetLocked(bool state)
    {
    }
}
