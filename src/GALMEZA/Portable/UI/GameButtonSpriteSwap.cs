using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// A button that shows one sprite when selected and another when not; a tap selects it in its
    /// group.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class GameButtonSpriteSwap : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Sprite _normalSprite;
        [SerializeField] private Sprite _selectedSprite;

        /// <summary>
        /// The group that the last Init put this button in.
        /// </summary>
        public GameButtonGroup Group { get; set; }

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (Group)
                {
                    Group.SetActiveToggle(this);
                }
            });
        }

        public void SetSelected(bool state)
        {
            if (_image)
            {
                _image.sprite = state ? _selectedSprite : _normalSprite;
            }
        }
    }
}
