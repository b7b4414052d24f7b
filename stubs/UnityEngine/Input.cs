// Stand-in for the Unity engine (UnityEngine): the input of the screen. A finger is on the screen
// while an on-screen control (CN Controls) is held; the mouse's first button is that finger.
namespace UnityEngine
{
    public static class Input
    {
        public static int touchCount { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && touchCount > 0;

        /// <summary>Stand-in only: a finger put on the screen (true) or lifted from it (false).</summary>
        public static void Touch(bool down) => touchCount += down ? 1 : -1;
    }
}
