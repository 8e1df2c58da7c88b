// Stands in for the Unity player (not rebuilt): the host-side calls that play the engine's part.
// Host.Step(dt) runs one frame on a simulated clock (Start, FixedUpdate at Time.fixedDeltaTime
// steps with plain physics, Update, Invoke, coroutines, end of frame, destruction);
// Host.Run(seconds) runs frames; Host.Reset() empties the scene for a test; Host.Prefabs() and
// Host.Scene() are scopes that build prefabs (outside the scene) and scenes (Awake when the scope
// closes, as when Unity loads a scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static List<GameObject> scene = new List<GameObject>();
        static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static List<Invocation> invokes = new List<Invocation>();
        static int prefabDepth;
        internal static bool deferAwake;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        class Invocation { public MonoBehaviour target; public string method; public float time; }

        public static void Reset()
        {
            scene.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            prefabDepth = 0;
            deferAwake = false;
            Resources.Clear();
            Time.ResetClock();
            Input.SetTouches();
            Gizmos.icons.Clear();
            Application.loadedLevelName = string.Empty;
            PlayerPrefs.Reload();
        }

        // Objects made inside this scope are prefabs: outside the scene, no messages, not found.
        public static IDisposable Prefabs() { prefabDepth++; return new Scope(() => prefabDepth--); }

        // Objects made inside this scope are woken (Awake) together when it closes.
        public static IDisposable Scene()
        {
            deferAwake = true;
            return new Scope(() =>
            {
                deferAwake = false;
                foreach (GameObject g in scene.ToArray()) if (g.transform.parent == null) g.AwakeTree();
            });
        }

        sealed class Scope : IDisposable
        {
            Action end;
            public Scope(Action end) { this.end = end; }
            public void Dispose() { end?.Invoke(); end = null; }
        }

        internal static void Register(GameObject g)
        {
            if (prefabDepth > 0) g.isPrefab = true;
            else scene.Add(g);
        }

        internal static List<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToList(); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-5f; t += 0.02f) Step();
        }

        public static void Step() { Step(0.02f); }
        public static void Step(float dt)
        {
            Time.frameCount++;
            float delta = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;

            foreach (MonoBehaviour m in Live()) if (!m.started)
                {
                    m.started = true;
                    if (Call(m, "Start", null, false) is IEnumerator routine) m.StartCoroutine(routine);
                }

            float end = Time.time + delta;
            while (Time.fixedTime + Time.fixedDeltaTime <= end + 1e-6f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour m in Live()) if (m.started) Call(m, "FixedUpdate", null, false);
                foreach (GameObject g in SceneObjects()) if (g.activeInHierarchy) g.GetComponent<Rigidbody>()?.Simulate(Time.fixedDeltaTime);
                Resume(w => w is WaitForFixedUpdate);
            }
            Time.time = end;
            Time.deltaTime = delta;

            // Unlike Unity, no LateUpdate is sent in any frame.
            foreach (MonoBehaviour m in Live()) if (m.started) Call(m, "Update", null, false);
            foreach (Invocation inv in invokes.Where(i => i.time <= Time.time + 1e-6f).ToList())
            {
                invokes.Remove(inv);
                if (inv.target) Call(inv.target, inv.method, null, false);
            }
            Resume(w => w == null || (w is WaitForSeconds s && s.until <= Time.time + 1e-6f) || (w is Coroutine c && c.done)
                || !(w is YieldInstruction), true);
            foreach (AudioSource a in SceneObjects().SelectMany(g => g.components.OfType<AudioSource>())) a.Advance(delta);
            Resume(w => w is WaitForEndOfFrame);

            foreach (var pair in pendingDestroy.Where(p => p.Value <= Time.time + 1e-6f).ToList())
            {
                pendingDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in SceneObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour m && m.awake && m.enabled && !m.destroyed) list.Add(m);
            return list;
        }

        // Latest first, so a coroutine waiting on a nested one goes on in the frame it ends.
        static void Resume(Func<object, bool> due, bool laterFrame = false)
        {
            foreach (GameObject g in SceneObjects())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour m)
                        foreach (Coroutine co in m.coroutines.ToArray().Reverse())
                            if (!co.done && !co.waitingNested && due(co.current) && !m.destroyed && g.activeInHierarchy
                                && (!laterFrame || co.yieldFrame < Time.frameCount)) co.Advance();
        }

        internal static void ScheduleDestroy(Object o, float time)
        {
            if (o is GameObject g && g.isPrefab || o is Component c && c.gameObject.isPrefab) { DestroyNow(o); return; }
            pendingDestroy.Add(new KeyValuePair<Object, float>(o, time));
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToArray()) DestroyNow(c);
                g.transform.AttachTo(null);
                g.destroyed = true;
                scene.Remove(g);
            }
            else if (o is Component c)
            {
                // Destroying here sends neither OnDisable nor OnDestroy, unlike Unity, which sends
                // both.
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void LoadLevel(string name)
        {
            foreach (GameObject g in SceneObjects())
                if (g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
            Application.loadedLevelName = name;
        }

        internal static void AddInvoke(MonoBehaviour m, string method, float time)
        {
            invokes.Add(new Invocation { target = m, method = method, time = time });
        }

        internal static void CancelInvoke(MonoBehaviour m, string method)
        {
            invokes.RemoveAll(i => i.target == m && i.method == method);
        }

        // Finds a message the way Unity does: by name, public or private, on the class or a base.
        // As in Unity's player, an exception in a script is logged and the frame goes on.
        internal static object Call(MonoBehaviour m, string name, object arg, bool withArg)
        {
            MethodInfo method = FindMethod(m.GetType(), name, withArg) ?? FindMethod(m.GetType(), name, !withArg);
            if (method == null) return null;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            try { return method.Invoke(m, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == (withArg ? 1 : 0));
                if (found != null) break;
            }
            return methods[key] = found;
        }

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type type)) return type;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = a.GetType(name) ?? a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (type != null && typeof(Component).IsAssignableFrom(type)) return types[name] = type;
            }
            throw new ArgumentException("AddComponent: no component class named " + name);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal object current;
        internal bool done;
        internal int yieldFrame;
        internal bool waitingNested { get { return current is Coroutine c && !c.done; } }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            done = routine == null;
        }

        internal void Advance()
        {
            if (done) return;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { Finish(); return; }
            current = routine.Current;
            yieldFrame = Time.frameCount;
        }

        internal void Finish()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
