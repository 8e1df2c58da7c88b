// Stands in for the Unity engine (not rebuilt): GameObject, Component, Behaviour and MonoBehaviour,
// with Unity 4's component shortcuts and its messages (Awake, Start, SendMessage, Invoke,
// coroutines) run by the simulated player loop in Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad, isPrefab;
        [NonSerialized] bool selfActive = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public bool activeSelf { get { return selfActive; } internal set { selfActive = value; } }
        public bool activeInHierarchy { get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            // Already-awake scripts get no OnEnable on activation, and none get OnDisable on
            // deactivation, unlike Unity, which sends both.
            if (value) AwakeTree();
            else foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>(true)) m.StopAllCoroutines();
        }

        // Awake (then OnEnable) for every component of the active part of the tree not yet awake.
        internal void AwakeTree()
        {
            if (!activeInHierarchy || isPrefab || Host.deferAwake) return;
            foreach (Component c in components.ToArray()) c.WakeUp();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !isPrefab && !Host.deferAwake) c.WakeUp();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components) if (!c.destroyed && c is T t) found.Add(t);
            foreach (Transform child in g.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            // A message that no script takes is dropped silently here; Unity's default for
            // SendMessage logs an error.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Host.Call(m, methodName, value, value != null);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.SceneObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        [NonSerialized] internal bool awake, started;
        internal virtual void WakeUp()
        {
            if (awake) return;
            awake = true;
            if (this is MonoBehaviour m)
            {
                Host.Call(m, "Awake", null, false);
                if (!destroyed && m.enabled) Host.Call(m, "OnEnable", null, false);
            }
        }
    }

    public class Behaviour : Component
    {
        bool enabledState = true;
        public bool enabled
        {
            get { return enabledState; }
            set
            {
                if (enabledState == value) return;
                enabledState = value;
                if (awake && this is MonoBehaviour m && gameObject.activeInHierarchy) Host.Call(m, value ? "OnEnable" : "OnDisable", null, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, Time.time + time); }
        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine((IEnumerator)Host.Call(this, methodName, value, value != null));
        }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Finish();
        }
    }
}
