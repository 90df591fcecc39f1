// Stand-in for the Unity engine's player loop: scenes, the frame (input, Start, Update, coroutines,
// Invoke, animation events, Destroy), Time, and the copying that Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal Coroutine waitingFor;
        internal bool done;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, whereas Unity measures each frame and scales it
        /// by Time.timeScale.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float time => (float)Engine.time;
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
    }

    internal static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static double time, levelLoadTime;
        public static readonly List<Transform> roots = new List<Transform>();
        public static List<Coroutine> routines = new List<Coroutine>();
        public static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        public static List<(Animator animator, string method, double at)> clipEvents = new List<(Animator, string, double)>();
        public static readonly List<Object> toDestroy = new List<Object>();
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int currentScene = -1;
        public static AsyncOperation loading;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        public static object Call(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Message(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call(b, m, null);
        }

        /// <summary>Every GameObject of the scene, depth first in hierarchy order.</summary>
        public static IEnumerable<GameObject> All(IEnumerable<Transform> from = null)
        {
            foreach (Transform t in (from ?? roots).ToArray())
            {
                if (t.destroyed) continue;
                yield return t.gameObject;
                foreach (var g in All(t.children)) yield return g;
            }
        }

        /// <summary>Awake on each component of the object's tree that is now active in the hierarchy.</summary>
        public static void Woken(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (var g in All(new[] { go.transform }))
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!b.awoken && g.activeInHierarchy && !b.destroyed)
                    {
                        b.awoken = true;
                        // This sends Awake alone, unlike Unity, which follows it with OnEnable.
                        Message(b, "Awake");
                    }
        }

        /// <summary>Coroutines end with their object's activity.</summary>
        public static void Deactivated()
        {
            foreach (var c in routines) if (!c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        public static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.resumeAt = time + w.seconds - 1e-6; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case Coroutine other: c.waitingFor = other; return;
                    // Any other value, WaitForFixedUpdate and AsyncOperation included, resumes the
                    // next frame here; Unity waits for the next physics step or for the load to
                    // finish.
                    default: c.resumeAt = time + FrameTime / 2; return;
                }
            }
        }

        public static void LoadScene(int index)
        {
            // Every object is killed, so nothing survives a load here as DontDestroyOnLoad objects
            // do in Unity.
            foreach (var g in All().ToList()) Kill(g);
            roots.Clear();
            routines.Clear();
            invokes.Clear();
            clipEvents.Clear();
            toDestroy.Clear();
            loading = null;
            currentScene = index;
            levelLoadTime = time;
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (var r in roots.ToArray()) Woken(r.gameObject);
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
        }

        static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var child in All(new[] { g.transform }).ToList()) Kill(child);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
            Deactivated();
            foreach (var r in routines) if (r.owner.destroyed) r.done = true;
        }

        public static void Frame()
        {
            time += FrameTime;
            Input.BeginFrame();
            var behaviours = All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Message(b, "Start");
                }
            Input.MouseEvents();
            // This loop sends only Start and Update; Unity also sends FixedUpdate and LateUpdate
            // each frame.
            foreach (var b in behaviours)
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "Update");

            foreach (var c in routines.ToList())
            {
                if (c.done) continue;
                if (c.waitingFor != null) { if (!c.waitingFor.done) continue; c.waitingFor = null; }
                else if (time < c.resumeAt) continue;
                Step(c);
            }
            routines.RemoveAll(c => c.done);

            foreach (var due in invokes.Where(i => i.at <= time + 1e-6).ToList())
            {
                invokes.Remove(due);
                var m = FindMethod(due.owner.GetType(), due.method);
                if (!due.owner.destroyed && m != null) Call(due.owner, m, null);
            }
            foreach (var due in clipEvents.Where(e => e.at <= time + 1e-6).ToList())
            {
                clipEvents.Remove(due);
                if (due.animator && due.animator.gameObject.activeInHierarchy) due.animator.SendMessage(due.method);
            }

            foreach (var o in toDestroy.ToList()) Destroy(o);
            toDestroy.Clear();
            Input.EndFrame();
            if (loading != null)
            {
                // Progress climbs 0.1 a frame and is capped at 0.9, so with allowSceneActivation
                // on, the scene loads within the ninth Frame after LoadSceneAsync, and isDone
                // turns true only after the new scene's Awake calls.
                loading.progress = Math.Min(0.9f, loading.progress + 0.1f);
                if (loading.allowSceneActivation && loading.progress >= 0.9f)
                {
                    var op = loading;
                    LoadScene(op.sceneIndex);
                    op.isDone = true;
                    op.progress = 1;
                }
            }
        }
    }

    /// <summary>What Instantiate and AddComponent do with serialized fields.</summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t));
        }

        /// <summary>The fields that Unity keeps for a component: all of the engine's own, and the game's public or [SerializeField] ones.</summary>
        static IEnumerable<FieldInfo> Kept(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (IsEngineType(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                        yield return f;
        }

        /// <summary>Unity never leaves a serialized list, array or plain serializable class null.</summary>
        public static void FillSerializedDefaults(object o)
        {
            if (IsEngineType(o.GetType())) return;
            foreach (var f in Kept(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) continue;
                if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass) f.SetValue(o, Activator.CreateInstance(t, true));
            }
        }

        public static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            // Two fields that share one plain object still share it in the copy here, and cycles
            // are kept; Unity's serializer gives each field its own copy.
            if (map.TryGetValue(v, out var seen)) return seen;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (var item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object result = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[v] = result;
            CopyFields(v, result, map);
            return result;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Kept(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        public static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneObjects(source, parent, map, pairs);
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            return root;
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { selfActive = source.selfActive };
            map[source] = copy;
            Transform t = copy.transform, s = source.transform;
            map[s] = t;
            t.SetParent(parent, false);
            t.localPosition = s.localPosition;
            t.localEulerAngles = s.localEulerAngles;
            t.localScale = s.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)s).sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in s.children) CloneObjects(child.gameObject, t, map, pairs);
            return copy;
        }

        public static ScriptableObject CloneAsset(ScriptableObject source)
        {
            var copy = (ScriptableObject)Activator.CreateInstance(source.GetType(), true);
            CopyFields(source, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = source.name + "(Clone)";
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.loading = new AsyncOperation { sceneIndex = sceneBuildIndex };
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
