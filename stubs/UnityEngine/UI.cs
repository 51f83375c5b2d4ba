// Stand-in for the engine's UI, events and event system (not the engine): Text, Image, Button,
// Dropdown, UnityEvent and EventTrigger, holding their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        sealed class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
        }

        List<PersistentCall> calls = new List<PersistentCall>();

        /// <summary>Host's part: a call wired in the scene, as a scene file would hold it: a public
        /// method of target by name, with a fixed argument, or else the event's own argument.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null)
            => calls.Add(new PersistentCall { target = target, method = method, argument = argument });

        protected void InvokePersistent(object eventArgument)
        {
            foreach (PersistentCall call in calls.ToList())
            {
                if (call.target == null) continue;
                object argument = call.argument ?? eventArgument;
                int wanted = argument == null ? 0 : 1;
                MethodInfo m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(x => x.Name == call.method).OrderBy(x => Math.Abs(x.GetParameters().Length - wanted)).First();
                object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
                try { m.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Host.LogException(e.InnerException); }
            }
        }

        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(c => new PersistentCall
            {
                target = map.TryGetValue(c.target, out Object t) ? t : c.target,
                method = c.method,
                argument = c.argument
            }).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokePersistent(null);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The calls a scene wires to the pointer entering an object; the host raises them.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public Events.UnityEvent pointerEnter { get; set; } = new Events.UnityEvent();
    }

    public class EventSystem
    {
        /// <summary>
        /// Always an instance here, unlike Unity, where current is null while no EventSystem is
        /// active.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Only stores the object here, whereas Unity also sends deselect and select events to the
        /// old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public int resizeTextMaxSize { get; set; } = 40;
        public Color color { get; set; } = Color.black;

        /// <summary>Best fit picks the text's font size, capped by resizeTextMaxSize.</summary>
        public TextGenerator cachedTextGenerator => new TextGenerator { fontSizeUsedForBestFit = Math.Min(fontSize, resizeTextMaxSize) };
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int selected;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>Setting it shows the option in the caption and raises onValueChanged.</summary>
        public int value
        {
            get => selected;
            set
            {
                selected = Math.Max(0, Math.Min(value, options.Count - 1));
                RefreshShownValue();
                // Raises onValueChanged even for an unchanged value or an empty option list,
                // whereas Unity's Dropdown returns early in both cases while playing.
                onValueChanged.Invoke(selected);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = options.Count > 0 ? options[selected].text : string.Empty;
        }

        public void AddOptions(List<string> newOptions)
        {
            options.AddRange(newOptions.Select(o => new OptionData(o)));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            selected = 0;
            RefreshShownValue();
        }
    }
}
