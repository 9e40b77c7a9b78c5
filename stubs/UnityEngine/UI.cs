// A stand-in for the Unity engine's UI and event system: buttons, images, texts and drags.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        /// <summary>
        /// Only AddListener and Invoke exist here; Unity's UnityEvent also has RemoveListener and
        /// RemoveAllListeners.
        /// </summary>
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (var listener in listeners.ToArray()) Engine.Guard(listener);
            }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }
}
