// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the members of the UI controls that
// only keep state: text alignment, a selectable's transition, colour division.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public partial struct Color
    {
        public static Color cyan => new Color(0, 1, 1);
        public static Color magenta => new Color(1, 0, 1);
        public static Color operator /(Color x, float d) => new Color(x.r / d, x.g / d, x.b / d, x.a / d);
    }
}

namespace UnityEngine.UI
{
    public partial class Text
    {
        public TextAnchor alignment { get; set; }
    }

    public partial class Selectable
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition { get; set; } = Transition.ColorTint;
    }
}
