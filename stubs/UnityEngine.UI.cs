// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems) and for TextPic
// (UnityEngine.UI.Extensions): only the members the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        string _text;
        public string text { get => _text; set { if (_text != value) Engine.Print($"text {name}: {value}"); _text = value; } }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
