// Stand-in for Unity's UI types: keeps state only, no rendering.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Only runtime listeners that are added and invoked exist here; Unity's UnityEvent can also
    /// remove listeners and calls those set in the inspector.
    /// </summary>
    [System.Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction action)
        {
            listeners.Add(action);
        }

        public void Invoke()
        {
            foreach (UnityAction action in listeners.ToArray())
            {
                action();
            }
        }
    }
}
