// A stand-in for the Unity engine: the player loop, which starts the game, runs its frames, opens
// scenes and sends the scripts their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine.LowLevel
{
    public static class PlayerLoop
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        // While above 0, what is being built gets no messages, so its fields are all set first.
        private static int quiet;

        /// <summary>
        /// Starts afresh, as a new run: the resources are made, the scripts' BeforeSceneLoad
        /// methods run, then scene 0 opens.
        /// </summary>
        public static void Boot(Assembly scripts, string prefsFile, Action makeResources, params (string path, Action make)[] scenes)
        {
            objects.ToList().ForEach(Kill);
            routines.Clear();
            SceneManager.Reset(scenes);
            Time.Reset();
            Keyboard.current = new Keyboard();
            AudioListener.volume = 1;
            Application.isPlaying = true;
            PlayerPrefs.Open(prefsFile);
            Build(makeResources);
            foreach (var method in scripts.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                    method.Invoke(null, null);
            }

            Open(0);
        }

        /// <summary>
        /// One frame of 1/60 s: a requested scene opens, then Start, FixedUpdate and the physics
        /// step (not while time is stopped), Update and the coroutines.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Routines started during this frame take their next step in the next one.
            var due = routines.ToArray();
            var operation = SceneManager.loading;
            if (SceneManager.pending >= 0)
            {
                Open(SceneManager.pending);
            }
            else if (operation?.progress >= 0.9f)
            {
                operation.progress = 1;
                operation.isDone = true;
                Open(operation.sceneIndex);
            }
            else if (operation != null)
            {
                operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
            }

            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (var component in Live<Component>().Where(c => !c.started))
            {
                component.started = true;
                Send(component, "Start");
            }

            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                Physics2D.Step();
            }

            SendAll("Update");
            foreach (var (owner, routine) in due)
            {
                if (owner == null || !routine.MoveNext())
                    routines.Remove((owner, routine));
            }
        }

        // All objects not kept by DontDestroyOnLoad go; the scene's are made, woken, and announced.
        private static void Open(int buildIndex)
        {
            SceneManager.pending = -1;
            SceneManager.loading = null;
            objects.Where(g => !g.persistent).ToList().ForEach(Kill);
            SceneManager.active = buildIndex;
            int first = objects.Count;
            Build(SceneManager.scenes[buildIndex].make);
            objects.Skip(first).ToList().ForEach(Wake);
            SceneManager.sceneLoaded?.Invoke(new Scene(buildIndex), LoadSceneMode.Single);
        }

        private static void Build(Action make)
        {
            quiet++;
            make();
            quiet--;
        }

        // The enabled components of the active objects, as they stand now.
        internal static List<T> Live<T>() where T : Component
        {
            return objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>()
                .Where(c => !(c is Behaviour behaviour) || behaviour.enabled).ToList();
        }

        private static void SendAll(string message)
        {
            foreach (var component in Live<Component>().Where(c => !c.destroyed && c.gameObject.activeSelf))
                Send(component, message);
        }

        internal static void Send(GameObject gameObject, string message, params object[] args)
        {
            foreach (var component in gameObject.components.ToArray())
                Send(component, message, args);
        }

        // Calls the component's method of that name, private or inherited, if it has one.
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = null;
            for (var t = component.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethod(message, Members);
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static Component Add(GameObject gameObject, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            Wake(component);
            return component;
        }

        internal static void Wake(GameObject gameObject)
        {
            gameObject.components.ToList().ForEach(Wake);
        }

        // Awake the first time the component's object is active, then OnEnable each time.
        private static void Wake(Component component)
        {
            if (quiet > 0 || component.destroyed || !component.gameObject.activeSelf)
                return;

            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }

            if (!component.destroyed && component is Behaviour behaviour && behaviour.enabled)
                Send(component, "OnEnable");
        }

        internal static void Kill(GameObject gameObject)
        {
            gameObject.components.ToList().ForEach(Kill);
            gameObject.destroyed = true;
            objects.Remove(gameObject);
        }

        internal static void Kill(Component component)
        {
            if (component.awoken && !component.destroyed)
                Send(component, "OnDestroy");
            component.destroyed = true;
        }

        // A copy in the active scene, with its components' serialized fields, woken.
        internal static GameObject Clone(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            Build(() =>
            {
                copy.transform.position = original.transform.position;
                foreach (var component in original.components)
                {
                    var added = Add(copy, component.GetType());
                    for (var t = component.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (var field in t.GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                            field.SetValue(added, field.GetValue(component));
                    }
                }

                copy.SetActive(original.activeSelf);
            });
            Wake(copy);
            return copy;
        }
    }
}
