// Stand-in for CN Controls' Touchpad: a swipe over it sets its axes to the swipe's movement, which,
// unlike a stick's, is not bounded to -1..1 (Swipe, stand-in only, swipes at that speed for some
// seconds, a finger on the screen).
namespace CnControls
{
    public class Touchpad : SimpleJoystick
    {
        /// <summary>Stand-in only: "x y seconds", a swipe moving by (x, y) each frame for that long.</summary>
        public void Swipe(string swipe) => Drag(swipe);

        protected override float Bound(float value) => value;
    }
}
