/*
 * Points a canvas at a given camera, then updates an image's fill and a text label on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleWorldCanvas : MonoBehaviour
{ 
    [SerializeField] private Canvas _canvas;
    [SerializeField] private Image _fillImage;
    [SerializeField] private Text _text;

    public void Init(Camera camera)
    {
        _canvas.worldCamera = camera;
    }

    public void SetFill(float percents)
    {
        // Passed straight through; Unity clamps fillAmount to 0–1, so 0.5 shows half and 50 shows
        // full.
        _fillImage.fillAmount = percents;
    }

    public void SetText(string data)
    {
        _text.text = data;
    }
}
