using GALMEZA.Game.HelperSystem.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.UI.Helper
{
    /// <summary>
    /// The helper's message panel over the game: its text, an optional block that stops taps on the
    /// game, a highlight frame and a gesture hand.
    /// </summary>
    public class HelperUIController : MonoBehaviour
    {
        public GameObject Panel;
        public Text MessageText;
        public GameObject OptionalBlock;
        public Canvas Canvas;
        public Transform HighlightBG;
        public Transform GestureRoot;

        public void ShowMessage(HelperMessageData data, bool activateOptionalBlock)
        {
            Panel.SetActive(true);
            OptionalBlock.SetActive(activateOptionalBlock);
            MessageText.text = data.Message;
        }

        public void HideMessage()
        {
            Panel.SetActive(false);
        }

        public void SetCanvasOrder(int order)
        {
            Canvas.sortingOrder = order;
        }
    }
}
