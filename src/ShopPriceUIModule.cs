/*
 * Shows a slot's price, an optional struck old price and a coin icon. Clearing blanks all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPriceUIModule : SimpleUIModule
{
    [Header("Price")]
    public Text Price;
    public Text OldPrice;
    public Image CoinsImage;

    public void SetActiveCoinsImage(bool state)
    {
        if (CoinsImage)
        {
            CoinsImage.enabled = state;
        }
    }

    public void SetPrice(string text)
    {
        if (Price)
        {
            Price.text = text;
        }
    }

    public void SetOldPrice(string text = null)
    {
        if (OldPrice)
        {
            // Passing null or an empty string hides the old price entirely.
            OldPrice.gameObject.SetActive(!string.IsNullOrEmpty(text));
            OldPrice.text = text;
        }
    }

    public override void Clear()
    {
        base.Clear();
        SetPrice(string.Empty);
        SetOldPrice();
        SetActiveCoinsImage(false);
    }
}
