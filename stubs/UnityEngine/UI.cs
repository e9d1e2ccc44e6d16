// Stand-in for Unity's UI (UnityEngine.UI and the events it uses): widgets that keep their state for
// the host's screen; a button's onClick is invoked by the host when the player clicks it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> listeners = new List<Action>();

        public void AddListener(Action call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { listeners.ToList().ForEach(l => l()); }
    }

    public class UnityEvent<T>
    {
        List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void Invoke(T value) { listeners.ToList().ForEach(l => l(value)); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        // Each character taken as half the font size wide.
        public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Toggle : Behaviour
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool value;

        // As in Unity, a change of the value is sent to the listeners.
        public bool isOn
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class ToggleEvent : UnityEvent<bool> { }
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;

        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 velocity;
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
    }

    public static class LayoutRebuilder
    {
        // Lays the group's active children out in a row after its left padding.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            HorizontalLayoutGroup group = rect.GetComponent<HorizontalLayoutGroup>();
            float x = group.padding.left;
            foreach (RectTransform child in rect.children.OfType<RectTransform>().Where(c => c.gameObject.activeSelf))
            {
                child.anchoredPosition = new Vector2(x + child.sizeDelta.x / 2, child.anchoredPosition.y);
                x += child.sizeDelta.x + group.spacing;
            }
            rect.sizeDelta = new Vector2(x - group.spacing + group.padding.right, rect.sizeDelta.y);
        }
    }
}
