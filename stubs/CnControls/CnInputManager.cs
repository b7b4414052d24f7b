// Stand-in for CN Controls, the on-screen controls: the virtual buttons and axes that the game
// reads by name, the on-screen button that a touch presses (Touch, stand-in only, presses it at a
// screen position for some seconds) and the stick that a drag tilts (Drag, stand-in only); each holds a finger on the screen (Input). Shaped to the game's calls: GetButtonPossition gives where
// the button is touched.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace CnControls
{
    public class VirtualButton
    {
        int _releasedFrame = -1;
        public bool GetButton { get; private set; }
        public bool GetButtonUp => _releasedFrame == Time.frameCount - 1;
        public Vector3 Position { get; private set; }
        public void Press(Vector3 position) { GetButton = true; Position = position; }
        public void Release() { GetButton = false; _releasedFrame = Time.frameCount; }
    }

    public static class CnInputManager
    {
        static readonly Dictionary<string, VirtualButton> _buttons = new Dictionary<string, VirtualButton>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static VirtualButton Button(string name)
        {
            if (!_buttons.TryGetValue(name, out var button)) _buttons[name] = button = new VirtualButton();
            return button;
        }

        public static bool GetButton(string name) => Button(name).GetButton;
        public static bool GetButtonUp(string name) => Button(name).GetButtonUp;
        public static Vector3 GetButtonPossition(string name) => Button(name).Position;

        /// <summary>The axis's value, -1 to 1; 0 while nothing tilts it.</summary>
        public static float GetAxis(string name) => _axes.TryGetValue(name, out var value) ? value : 0f;
        internal static void SetAxis(string name, float value) => _axes[name] = value;
    }

    public class SimpleButton : MonoBehaviour
    {
        public string ButtonName = "Jump";

        /// <summary>Stand-in only: "x y seconds", a touch at (x, y) held for that long.</summary>
        public void Touch(string touch)
        {
            string[] values = touch.Split(' ');
            float F(int i) => float.Parse(values[i], CultureInfo.InvariantCulture);
            StartCoroutine(Hold(new Vector3(F(0), F(1), 0), F(2)));
        }

        IEnumerator Hold(Vector3 position, float seconds)
        {
            VirtualButton button = CnInputManager.Button(ButtonName);
            button.Press(position);
            Input.Touch(true);
            yield return new WaitForSeconds(seconds);
            Input.Touch(false);
            button.Release();
        }
    }

    public class SimpleJoystick : MonoBehaviour
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        /// <summary>Stand-in only: "x y seconds", the stick held at (x, y) for that long.</summary>
        public void Drag(string drag)
        {
            string[] values = drag.Split(' ');
            float F(int i) => float.Parse(values[i], CultureInfo.InvariantCulture);
            StartCoroutine(Hold(F(0), F(1), F(2)));
        }

        IEnumerator Hold(float x, float y, float seconds)
        {
            CnInputManager.SetAxis(HorizontalAxisName, Bound(x));
            CnInputManager.SetAxis(VerticalAxisName, Bound(y));
            Input.Touch(true);
            yield return new WaitForSeconds(seconds);
            Input.Touch(false);
            CnInputManager.SetAxis(HorizontalAxisName, 0);
            CnInputManager.SetAxis(VerticalAxisName, 0);
        }

        /// <summary>A stick's axes stay within -1..1.</summary>
        protected virtual float Bound(float value) => Mathf.Clamp(value, -1f, 1f);
    }
}
