using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD panel that shows the name and health of the target last hit.
/// </summary>
public class TargetInfoUIController : SingletonMonoBehaviour<TargetInfoUIController>
{
    [SerializeField] private GameObject _panel;
    [SerializeField] private Image _healthBar;
    [SerializeField] private Text _nameText;

    /// <summary>
    /// Shows the target: its health (0 to 1 of its maximum) and its name.
    /// </summary>
    public void SetInto(float healthPercents, string displayName)
    {
        if (_panel)
        {
            _panel.SetActive(true);
        }
        if (_healthBar)
        {
            _healthBar.fillAmount = healthPercents;
        }
        if (_nameText)
        {
            _nameText.text = displayName;
        }
        Debug.Log($"[TargetInfoUIController] -> {displayName}: {Mathf.RoundToInt(healthPercents * 100)}%");
    }
}
