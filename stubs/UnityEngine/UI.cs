// Plain stand-in for Unity's events (UnityEngine.Events) and UI (UnityEngine.UI): they keep their state and
// fire their events as Unity does. AddPersistentListener is the stand-in's form of the inspector's wiring:
// it names a target and a method, and a clone of the object calls the clone's counterpart, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        readonly List<(Object target, string method, object[] args)> _persistent = new List<(Object, string, object[])>();

        public void AddPersistentListener(Object target, string method, params object[] args) => _persistent.Add((target, method, args));

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach ((Object target, string method, object[] args) in _persistent.ToArray())
            {
                if (!target) continue;
                object[] call = args.Length > 0 ? args : eventArgs;
                MethodInfo m = target.GetType().GetMethods().FirstOrDefault(mi => mi.Name == method && Fits(mi.GetParameters(), call))
                    ?? target.GetType().GetMethods().First(mi => mi.Name == method && mi.GetParameters().Length == 0);
                m.Invoke(target, m.GetParameters().Length == 0 ? null : call);
            }
        }

        static bool Fits(ParameterInfo[] ps, object[] call) =>
            ps.Length == call.Length && ps.Zip(call, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok);

        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach ((Object target, string method, object[] args) in _persistent)
                copy._persistent.Add((map.TryGetValue(target, out object t) ? (Object)t : target, method, args));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveAllListeners() => _calls.Clear();

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in _calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        public void RemoveAllListeners() => _calls.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in _calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>
    /// Graphic is a concrete class deriving straight from MonoBehaviour in this stub; in Unity it
    /// is abstract and derives from UIBehaviour, as Selectable does.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Text and Image extend Graphic directly here, while in Unity both extend MaskableGraphic.
    /// </summary>
    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float _value, _min, _max = 1;
        bool _whole;

        public float minValue { get => _min; set { _min = value; Set(_value); } }
        public float maxValue { get => _max; set { _max = value; Set(_value); } }
        public bool wholeNumbers { get => _whole; set { _whole = value; Set(_value); } }
        public float value { get => _value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, _min, _max);
            if (_whole) v = Mathf.Round(v);
            if (v == _value) return;
            _value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string _text = "";

        public string text
        {
            get => _text;
            set
            {
                string v = value ?? "";
                if (v == _text) return;
                _text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (value == _isOn) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
