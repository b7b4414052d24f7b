/*
 * Drives a fill image on a slot. A fill of exactly zero hides the image, and clearing resets the
 * fill to zero.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImageFillUIModule : SimpleUIModule
{
    [SerializeField]
    private Image FillImage;

    private void Reset()
    {
        // Expects a child named "ImageFill" that has an Image on it.
        FillImage = transform.Find("ImageFill").GetComponent<Image>();
    }

    public void SetFill(float fillAmount = 0f)
    {
        if (!FillImage)
            return;

        // Any non-zero amount, including values above 1, leaves the image visible.
        FillImage.enabled = fillAmount != 0;
        FillImage.fillAmount = fillAmount;
    }

    public void SetFillColor(Color color)
    {
        if (FillImage)
        {
            FillImage.color = color;
        }
    }


    public override void Clear()
    {
        base.Clear();
        SetFill();
    }
}
