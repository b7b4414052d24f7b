/*
 * Shows the travel time left as text; SetActive toggles the label, and fractional seconds are
 * dropped before display.
 */
using UnityEngine;
using UnityEngine.UI;

public class PathUIController : MonoBehaviour
{
    [SerializeField]
    private Text _timer;

    public void UpdateTimer(System.TimeSpan span)
    {
        _timer.text = new System.TimeSpan(span.Days, span.Hours, span.Minutes, span.Seconds).ToString();
    }
    public void SetActive(bool state)
    {
        _timer.enabled = state;
    }
}
