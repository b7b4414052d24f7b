// Stand-in for CN Controls' Touchpad: a swipe over it sets its axes to the swipe's movement, not
// bounded to -1..1 as a stick's are (Swipe, stand-in only, swipes at that speed for some seconds, a finger on the screen).
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace CnControls
{
    public class Touchpad : MonoBehaviour
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        /// <summary>Stand-in only: "x y seconds", a swipe moving by (x, y) each frame for that long.</summary>
        public void Swipe(string swipe)
        {
            string[] values = swipe.Split(' ');
            float F(int i) => float.Parse(values[i], CultureInfo.InvariantCulture);
            StartCoroutine(Hold(F(0), F(1), F(2)));
        }

        IEnumerator Hold(float x, float y, float seconds)
        {
            CnInputManager.SetDelta(HorizontalAxisName, x);
            CnInputManager.SetDelta(VerticalAxisName, y);
            Input.Touch(true);
            yield return new WaitForSeconds(seconds);
            Input.Touch(false);
            CnInputManager.SetDelta(HorizontalAxisName, 0);
            CnInputManager.SetDelta(VerticalAxisName, 0);
        }
    }
}
