// A stand-in for the Unity engine: UI events, buttons, sliders and texts.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action calls = () => { };

        public void AddListener(Action call) => calls += call;

        public void Invoke() => calls();
    }

    public class UnityEvent<T0>
    {
        private Action<T0> calls = _ => { };

        public void AddListener(Action<T0> call) => calls += call;

        public void RemoveAllListeners() => calls = _ => { };

        public void Invoke(T0 arg0) => calls(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// A click reaches the button only while its object is active and it is interactable.
        /// </summary>
        public bool Click()
        {
            if (destroyed || !gameObject.activeSelf || !interactable)
                return false;

            onClick.Invoke();
            return true;
        }
    }

    public class Slider : Behaviour
    {
        private float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // Within the default range, 0 to 1; a change raises onValueChanged.
        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == current)
                    return;

                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
