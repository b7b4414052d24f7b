// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems): the UI controls keep
// their state and fire their events; a Text that the game sets shows in the log. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text
        {
            get => m_Text;
            set
            {
                if (m_Text == value) return;
                m_Text = value ?? "";
                if (gameObject.activeInHierarchy) Debug.Log($"[UI] {Engine.PathOf(gameObject)} = {m_Text}");
            }
        }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get; set; }
        /// <summary>
        /// Any value is stored here. Unity clamps fillAmount to the range 0 to 1.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition { get; set; } = Transition.ColorTint;
    }

    public class Button : Selectable
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        /// <summary>
        /// Nothing in this stub invokes onClick or checks interactable. In Unity a pointer click or
        /// a submit invokes it, and only while the button is active and interactable.
        /// </summary>
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        [System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        [SerializeField] private bool m_IsOn;
        public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        [System.Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; this.value = m_Value; } }
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_WholeNumbers) v = Mathf.Round(v);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [System.Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        [SerializeField] private string m_Text = "";
        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text == (value ?? "")) return;
                m_Text = value ?? "";
                if (textComponent) textComponent.text = m_Text;
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    /// <summary>The vertices of a UI mesh, as a list of triangles.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> _vertices = new List<UIVertex>();
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(_vertices); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream) => _vertices.AddRange(stream);
        public void Clear() => _vertices.Clear();
    }

    public abstract class BaseMeshEffect : EventSystems.UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, name = texture ? texture.name : "" };
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
