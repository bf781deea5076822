// Stand-in for the Unity engine's object model: objects, components, transforms, the lifecycle
// callbacks, coroutines and scene loading. Engine is the host side: a host gives it the scenes and
// runs the frames. Not Unity: only what the game's scripts call, run on plain .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Unlike Unity's Object, this stub has no == overload, so a destroyed object or component
    /// still differs from null here, while in Unity it compares equal to null once destroyed.
    /// </summary>
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Takes effect at the end of the frame; null is ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.Doomed.Add(obj);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Unity runs Awake inside AddComponent on an active object; here, while a scene is
            // being built, Awake and OnEnable wait until Load finishes building.
            if (!Engine.Loading)
            {
                Engine.Enable(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Awake and OnEnable, or OnDisable, go to the scripts whose objects change state.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed)
            {
                return;
            }
            activeSelf = value;
            if (Engine.Loading)
            {
                return;
            }
            foreach (Component component in Engine.Subtree(this).SelectMany(o => o.components).ToList())
            {
                if (value)
                {
                    Engine.Enable(component);
                }
                else
                {
                    Engine.Disable(component);
                }
            }
        }

        public static GameObject Find(string name)
        {
            // Unity treats a '/' in the name as a path through the hierarchy; this stub only
            // matches the whole name against every object, in the order they were made.
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, live, started;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public override string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Runs the routine to its first yield at once; the frames resume it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        private int resumeFrame;
        private float resumeTime;

        internal bool Ready
        {
            get { return Engine.FrameCount >= resumeFrame && Time.time >= resumeTime; }
        }

        /// <summary>
        /// Steps the routine; a yield waits a frame at least, a WaitForSeconds also that much scaled
        /// time. A download ends inside the WWW constructor, so a yielded WWW is ready next frame.
        /// </summary>
        internal void Advance()
        {
            bool more = Engine.Guard(routine.MoveNext);
            if (!more)
            {
                Engine.Coroutines.Remove(this);
                return;
            }
            resumeFrame = Engine.FrameCount + 1;
            // Unity runs a yielded IEnumerator as a nested routine and waits for a yielded
            // Coroutine to finish; this stub treats either as a plain one-frame wait.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeTime = wait == null ? 0f : Time.time + wait.seconds;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>
        /// Turns about an axis in the object's own space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        /// <summary>
        /// A direct child by name, active or not.
        /// </summary>
        public Transform Find(string name)
        {
            // Unity's Transform.Find also accepts a '/'-separated path into deeper children; this
            // stub compares only the direct children's names.
            return children.FirstOrDefault(c => c.name == name);
        }
    }

    /// <summary>
    /// The host side: the scenes in build order, the frames, and the callbacks found by name.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> Doomed = new List<Object>();
        internal static bool Loading;
        internal static int FrameCount;
        internal static (string name, Action build)[] Scenes;
        internal static int ActiveScene, PendingScene = -1;
        private static readonly Dictionary<(Type, string), MethodInfo> Callbacks = new Dictionary<(Type, string), MethodInfo>();

        public static bool QuitRequested { get; internal set; }

        public static IReadOnlyList<GameObject> AllObjects
        {
            get { return Objects; }
        }

        /// <summary>
        /// Forgets all state, takes the scenes in build order and loads the first.
        /// </summary>
        public static void Start(params (string name, Action build)[] scenes)
        {
            Scenes = scenes;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            AudioListener.volume = 1f;
            QuitRequested = false;
            Load(0);
        }

        /// <summary>
        /// One frame of the given real seconds: Start where due, Update, coroutines, then what the
        /// frame destroyed and the scene it asked for.
        /// </summary>
        public static void Frame(float seconds)
        {
            FrameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Component> components = Objects.SelectMany(o => o.components).ToList();
            foreach (Component component in components.Where(c => c.live && !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (Component component in components.Where(c => c.live && c.started))
            {
                Call(component, "Update");
            }
            foreach (Coroutine coroutine in Coroutines.ToList())
            {
                if (!coroutine.owner.live)
                {
                    Coroutines.Remove(coroutine);
                }
                else if (coroutine.Ready)
                {
                    coroutine.Advance();
                }
            }
            EndOfFrame();
        }

        /// <summary>
        /// Calls a method by name with the given arguments on each script of the object, as Unity's
        /// messages do.
        /// </summary>
        public static void Send(GameObject target, string method, params object[] args)
        {
            foreach (Component component in target.components.ToList())
            {
                MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, args.Select(a => a.GetType()).ToArray());
                if (info != null)
                {
                    Guard(() => info.Invoke(component, args));
                }
            }
        }

        /// <summary>
        /// Runs a callback; an exception is printed and the frames go on.
        /// </summary>
        internal static bool Guard(Func<bool> step)
        {
            try
            {
                return step();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return false;
            }
        }

        internal static void Guard(Action action)
        {
            Guard(() => { action(); return true; });
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject o in Subtree(child.gameObject))
                {
                    yield return o;
                }
            }
        }

        internal static void Enable(Component component)
        {
            if (component.destroyed || !component.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            if (!component.live && component.gameObject.activeInHierarchy)
            {
                component.live = true;
                Call(component, "OnEnable");
            }
        }

        internal static void Disable(Component component)
        {
            if (component.live)
            {
                component.live = false;
                Call(component, "OnDisable");
            }
        }

        internal static void RequestScene(int index)
        {
            PendingScene = index;
        }

        private static void Call(Component component, string method)
        {
            Type type = component.GetType();
            MethodInfo info;
            if (!Callbacks.TryGetValue((type, method), out info))
            {
                for (Type t = type; info == null && t != null; t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                Callbacks[(type, method)] = info;
            }
            if (info != null)
            {
                Guard(() => info.Invoke(component, null));
            }
        }

        private static void EndOfFrame()
        {
            foreach (Object obj in Doomed.ToList())
            {
                GameObject gameObject = obj as GameObject;
                if (gameObject == null)
                {
                    Component component = (Component)obj;
                    Disable(component);
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                    continue;
                }
                foreach (GameObject o in Subtree(gameObject).ToList())
                {
                    o.components.ForEach(Disable);
                    o.components.ForEach(c => c.destroyed = true);
                    o.destroyed = true;
                    Objects.Remove(o);
                }
                gameObject.transform.parent = null;
            }
            Doomed.Clear();
            if (PendingScene >= 0)
            {
                Load(PendingScene);
            }
        }

        /// <summary>
        /// The old scene goes, the host builds the new one with the callbacks held, then Awake and
        /// OnEnable reach every active script in the order they were made.
        /// </summary>
        private static void Load(int index)
        {
            foreach (GameObject o in Objects)
            {
                o.components.ForEach(Disable);
                o.destroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            Doomed.Clear();
            PendingScene = -1;
            ActiveScene = index;
            Loading = true;
            Guard(Scenes[index].build);
            Loading = false;
            foreach (Component component in Objects.SelectMany(o => o.components).ToList())
            {
                Enable(component);
            }
        }
    }
}
