using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Boating.GlobalMap
{
    /// <summary>
    /// An island's marker on the map: its coloured image and a caption, such as a countdown.
    /// </summary>
    public class PointerUIController : MonoBehaviour
    {
        public Image pointerImage;

        [SerializeField]
        private Text _title;

        /// <summary>
        /// Starts without a caption.
        /// </summary>
        public void Init()
        {
            SetTitle(null);
        }

        /// <summary>
        /// Shows the caption; null or empty hides it.
        /// </summary>
        public void SetTitle(string title)
        {
            _title.enabled = !string.IsNullOrEmpty(title);
            _title.text = title;
        }
    }
}
