// Stand-in for the engine's UI module (UnityEngine.UI): the UI components that the game reads
// and writes. Nothing is drawn; each component keeps its values, and Button.onClick really calls
// its listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Base of everything drawn on a canvas: colour, hit-testing flag and the element's rect.
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        private Color color_ = Color.white;
        private bool raycastTarget_ = true;

        public virtual Color color
        {
            get { return color_; }
            set { color_ = value; }
        }

        public virtual bool raycastTarget
        {
            get { return raycastTarget_; }
            set { raycastTarget_ = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        private Sprite sprite_;
        private float fillAmount_ = 1f;

        public Sprite sprite
        {
            get { return sprite_; }
            set { sprite_ = value; }
        }

        // As in the engine, the fill is kept within 0..1.
        public float fillAmount
        {
            get { return fillAmount_; }
            set { fillAmount_ = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        private string text_ = "";
        private int fontSize_ = 14;

        // In points; the engine's default is 14.
        public int fontSize
        {
            get { return fontSize_; }
            set { fontSize_ = value; }
        }

        public virtual string text
        {
            get { return text_; }
            set { text_ = value ?? ""; }
        }
    }

    // Base of the controls the player can press or edit.
    public class Selectable : MonoBehaviour
    {
        private bool interactable_ = true;

        public bool interactable
        {
            get { return interactable_; }
            set { interactable_ = value; }
        }
    }

    // A click reaches onClick only while the button is active, enabled and interactable.
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent onClick_ = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return onClick_; }
            set { onClick_ = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable)
            {
                return;
            }
            onClick_.Invoke();
        }
    }

    public class Slider : Selectable
    {
        // The engine's default range; the game never changes it.
        private const float minValue = 0f;
        private const float maxValue = 1f;
        private float value_;

        public float value
        {
            get { return value_; }
            set { value_ = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class InputField : Selectable
    {
        private string text_ = "";

        public string text
        {
            get { return text_; }
            set { text_ = value ?? ""; }
        }
    }

    // A drop shadow drawn under a Text or Image; only switched on and off by the game.
    public class Shadow : MonoBehaviour
    {
    }
}
