// Stand-in for CN Controls (CnControls), the on-screen controls: the virtual buttons that the game
// reads by name. A button that nothing presses reads as released.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, (bool pressed, bool released, Vector3 position)> _buttons = new Dictionary<string, (bool, bool, Vector3)>();

        public static bool GetButton(string name) => _buttons.TryGetValue(name, out var b) && b.pressed;
        public static bool GetButtonUp(string name) => _buttons.TryGetValue(name, out var b) && b.released;
        public static Vector3 GetButtonPossition(string name) => _buttons.TryGetValue(name, out var b) ? b.position : Vector3.zero;
    }
}
