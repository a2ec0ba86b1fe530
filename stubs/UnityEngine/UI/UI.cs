// Stand-in for UnityEngine.UI: the values of the controls; a tap is the host invoking a button's onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        private float sliderValue;

        public float value
        {
            get { return sliderValue; }
            // This setter always clamps to 0..1 and raises no event, unlike Unity's Slider, which
            // clamps to minValue..maxValue and invokes onValueChanged.
            set { sliderValue = Mathf.Clamp01(value); }
        }
    }
}
