// Stand-in for the Unity engine (headless): UnityEngine.UI.Selectable, Button (onClick is a real UnityEvent) and Slider.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float m_Value;

        // The default range is 0..1, which the code keeps.
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}
