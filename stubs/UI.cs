// Stand-in for UnityEngine.UI, UnityEngine.Events, the editor's UnityEventTools and TextMesh Pro:
// components that hold what is shown, and events with persistent calls (as wired in a scene,
// copied with their objects) and runtime listeners (not copied).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_calls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_listeners;

        List<Delegate> Listeners { get { return m_listeners ??= new List<Delegate>(); } }

        protected void Add(Delegate call) { Listeners.Add(call); }
        protected void Remove(Delegate call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        // A call that throws is logged and the others still run, as in Unity.
        protected void InvokeAll(params object[] args)
        {
            foreach (PersistentCall call in m_calls.ToArray())
            {
                if (!call.target) continue;
                MethodInfo method = call.target.GetType().GetMethods().Where(m => m.Name == call.methodName)
                    .OrderByDescending(m => m.GetParameters().Length == args.Length).First();
                Run(() => method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args));
            }
            foreach (Delegate listener in Listeners.ToArray()) Run(() => listener.DynamicInvoke(args));
        }

        static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }
}

namespace UnityEditor.Events
{
    // As the editor wires a button to a script in a scene or prefab.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call) { Add(unityEvent, call); }
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { Add(unityEvent, call); }

        static void Add(UnityEventBase unityEvent, Delegate call)
        {
            unityEvent.m_calls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color;
        [SerializeField] float m_fillAmount = 1f;

        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_value;

        // Held within 0..1; a change raises onValueChanged.
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, 0f, 1f);
                if (v == m_value) return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public void SetText(string sourceText) { text = sourceText; }
    }
}
