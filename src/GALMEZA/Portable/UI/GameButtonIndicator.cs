using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// A badge on a button: shows a short text (a count of new things), or hides itself for null.
    /// </summary>
    public class GameButtonIndicator : MonoBehaviour
    {
        [SerializeField] private GameObject _badge;
        [SerializeField] private Text _text;

        /// <summary>
        /// Shows the badge with the text, or hides it when the text is null or empty.
        /// </summary>
        public void Indicate(string text)
        {
            var show = !string.IsNullOrEmpty(text);
            if (_badge)
            {
                _badge.SetActive(show);
            }
            if (_text)
            {
                _text.text = show ? text : string.Empty;
            }
            if (show)
            {
                Debug.Log($"[GameButtonIndicator] -> {name}: {text}");
            }
        }
    }
}
