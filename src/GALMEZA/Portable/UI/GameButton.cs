using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Portable.UI
{
    /// <summary>
    /// A button of the game's UI; OnClick does what a tap on its Button does.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class GameButton : MonoBehaviour
    {
        public void OnClick()
        {
            GetComponent<Button>().onClick.Invoke();
        }
    }
}
