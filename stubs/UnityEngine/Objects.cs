// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour,
// Transform and the inspector attributes. The life cycle itself runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Mimics Unity's object model on plain classes. Destroyed objects compare equal to null, and
    /// copies come from a Cloner. Activation changes, new components, coroutines, invokes and
    /// destruction are handed to Engine's lists and callbacks rather than run here.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is ScriptableObject so) return (T)(object)Cloner.CloneAsset(so);
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Cloner.CloneTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            Engine.Woken(copy);
            return (T)map[original];
        }
        public static void Destroy(Object o) { Engine.toDestroy.Add(o); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, isAsset;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every new object gets a RectTransform, unlike Unity, where a plain GameObject gets a
            // Transform and only UI objects get a RectTransform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(transform);
        }

        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.selfActive || t.gameObject.isAsset) return false;
                return true;
            }
        }
        public bool active { get => selfActive; set => SetActive(value); }
        public void SetActive(bool value)
        {
            if (value == selfActive) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was && !activeInHierarchy) Engine.Deactivated();
            if (!was && activeInHierarchy) Engine.Woken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(c);
            c.gameObject = this;
            components.Add(c);
            Engine.Woken(this);
            return c;
        }
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.selfActive) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children.ToArray()) Collect(child, found, includeInactive);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Engine.FindMethod(b.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.Step(c);
            if (!c.done) Engine.routines.Add(c);
            return c;
        }
        public void StopAllCoroutines() { foreach (var c in Engine.routines) if (c.owner == this) c.done = true; }
        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, scale = Vector3.one;
        /// <summary>
        /// Rotation is a single angle about z, so position, TransformPoint and the Euler setters
        /// drop any x and y rotation, unlike Unity's full 3D rotation.
        /// </summary>
        float localRot;

        static float Normalize(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 360f ? 0 : a + 0f; }
        float WorldRotation => (parent == null ? 0 : parent.WorldRotation) + localRot;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles { get => new Vector3(0, 0, Normalize(localRot)); set => localRot = value.z; }
        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, Normalize(WorldRotation));
            set => localRot = value.z - (parent == null ? 0 : parent.WorldRotation);
        }
        public Vector3 position
        {
            get => parent == null ? localPos : parent.TransformPoint(localPos);
            set => localPos = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Vector3 lossyScale => parent == null ? scale : Vector3.Scale(parent.lossyScale, scale);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = Turn(Vector3.Scale(p, scale), localRot) + localPos;
            return parent == null ? local : parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null) p = parent.InverseTransformPoint(p);
            Vector3 v = Turn(p - localPos, -localRot);
            return new Vector3(scale.x == 0 ? 0 : v.x / scale.x, scale.y == 0 ? 0 : v.y / scale.y, scale.z == 0 ? 0 : v.z / scale.z);
        }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, lossy = lossyScale;
            float rot = WorldRotation;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this); else Engine.roots.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this); else Engine.roots.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = new Vector3(0, 0, rot);
                Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
                scale = new Vector3(p.x == 0 ? 0 : lossy.x / p.x, p.y == 0 ? 0 : lossy.y / p.y, p.z == 0 ? 0 : lossy.z / p.z);
            }
            bool now = gameObject.activeInHierarchy;
            if (was && !now) Engine.Deactivated();
            if (!was && now) Engine.Woken(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public void SetSiblingIndex(int index)
        {
            var list = parent == null ? Engine.roots : parent.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// There is no pivot or anchors, so the rect is always centred, as in Unity only with the
        /// default middle pivot; sizeDelta (100, 100) gives x -50, y -50, width 100, height 100.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
