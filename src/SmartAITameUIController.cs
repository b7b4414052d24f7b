/*
 * Fills two images on a canvas as health and hunger bars through Image.fillAmount, so callers pass
 * fractions such as the Percents values; Init also sets the canvas camera.
 */
using UnityEngine;
using UnityEngine.UI;


public class SmartAITameUIController : MonoBehaviour
{
    [SerializeField] private Canvas _canvas;

    [SerializeField] private Image _healthImage;
    [SerializeField] private Image _hungerImage;

    public void Init( Camera camera, float Health, float Hunger )
    {
        _canvas.worldCamera = camera;
        _hungerImage.fillAmount = Hunger;
        _healthImage.fillAmount = Health;
    }
    public void SetHunger(float Hunger)
    {
        _hungerImage.fillAmount = Hunger;
    }
    public void SetHealth(float Health)
    {
        _healthImage.fillAmount = Health;
    }
}
