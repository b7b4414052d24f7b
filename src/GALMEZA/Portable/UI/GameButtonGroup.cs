using UnityEngine;

namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// A radio group of sprite-swap buttons: at most one of them is selected.
    /// </summary>
    public class GameButtonGroup : MonoBehaviour
    {
        [SerializeField] private GameButtonSpriteSwap[] _buttons = new GameButtonSpriteSwap[0];

        private void Awake()
        {
            Init(_buttons);
        }

        /// <summary>
        /// Makes the given buttons the group, none of them selected.
        /// </summary>
        public void Init(GameButtonSpriteSwap[] buttons)
        {
            _buttons = buttons;
            foreach (var button in _buttons)
            {
                if (button)
                {
                    button.Group = this;
                }
            }
            Drop();
        }

        /// <summary>
        /// Selects the button and deselects the others; null deselects all.
        /// </summary>
        public void SetActiveToggle(GameButtonSpriteSwap active)
        {
            foreach (var button in _buttons)
            {
                if (button)
                {
                    button.SetSelected(button == active);
                }
            }
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void Drop()
        {
            SetActiveToggle(null);
        }
    }
}
