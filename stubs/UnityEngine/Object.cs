// A stand-in for the Unity engine: objects, components and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType;

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
            this.loadType = loadType;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)(Object)PlayerLoop.Clone((GameObject)(Object)original);

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).persistent = true;
        }

        // The scripts destroy only components: just that one goes.
        public static void Destroy(Object target)
        {
            // Unity defers destruction to the end of the frame and also accepts GameObjects. Here
            // the component goes at once, and a GameObject fails this cast.
            var component = (Component)target;
            component.gameObject.components.Remove(component);
            PlayerLoop.Kill(component);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool persistent;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable here, unlike Unity, which sends OnDisable to the
            // enabled behaviours.
            bool wakes = value && !activeSelf;
            activeSelf = value;
            if (wakes)
                PlayerLoop.Wake(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)PlayerLoop.Add(this, typeof(T));

        public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now, then one step a frame while this object lives.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                PlayerLoop.routines.Add((this, routine));
        }
    }
}
