using System;
using GALMEZA.Portable.UI;
using UnityEngine;

namespace GALMEZA.Game.UI
{
    /// <summary>
    /// The HUD's run, crouch and jump buttons; each tells the player's input through a static event.
    /// </summary>
    public class PlayerControllsUIController : UIController
    {
        public static event Action<bool> OnSetRun;
        public static event Action<bool> OnSetCrouch;
        public static event Action<bool> OnJump;

        /// <summary>
        /// The run toggle: true runs, false walks.
        /// </summary>
        public void SetRun(bool state)
        {
            Debug.Log($"[PlayerControllsUIController] -> Run {state}");
            OnSetRun?.Invoke(state);
        }

        /// <summary>
        /// The crouch toggle: true crouches (stealth), false stands up.
        /// </summary>
        public void SetCrouch(bool state)
        {
            Debug.Log($"[PlayerControllsUIController] -> Crouch {state}");
            OnSetCrouch?.Invoke(state);
        }

        /// <summary>
        /// The jump button: true when pressed, false when released.
        /// </summary>
        public void Jump(bool state)
        {
            Debug.Log($"[PlayerControllsUIController] -> Jump {state}");
            OnJump?.Invoke(state);
        }
    }
}
