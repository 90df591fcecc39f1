// Stand-in for the Unity engine's built-in components and assets: renderers, colliders, particles,
// audio, the Animator (with animation events), UI (Image, Text, Button, Slider), events and the event system.
// Nothing is drawn or heard: each keeps the state that the game sets and reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { public Texture2D texture; }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class Texture2D : Object
    {
        public readonly int width, height;
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();
        public float startWidth = 1, endWidth = 1;
        public int numCornerVertices;
        public Color startColor = Color.white, endColor = Color.white;
        public int positionCount
        {
            get => positions.Count;
            set { while (positions.Count < value) positions.Add(Vector3.zero); positions.RemoveRange(value, positions.Count - value); }
        }
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { public Vector2 offset; }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] shape = new Vector2[0];
        public Vector2[] points { get => (Vector2[])shape.Clone(); set => shape = (Vector2[])value.Clone(); }

        /// <summary>Whether a world point lies inside the polygon (points and offset in its object's space).</summary>
        internal bool Contains(Vector3 world)
        {
            Vector2 p = (Vector2)transform.InverseTransformPoint(world) - offset;
            bool inside = false;
            for (int i = 0, j = shape.Length - 1; i < shape.Length; j = i++)
                if ((shape[i].y > p.y) != (shape[j].y > p.y) &&
                    p.x < (shape[j].x - shape[i].x) * (p.y - shape[i].y) / (shape[j].y - shape[i].y) + shape[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public class Canvas : Behaviour { public Camera worldCamera; }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public Color startColor = Color.white;
        double stopsAt = -1;
        public bool isStopped => Time.time >= stopsAt;
        public bool isPlaying => !isStopped;
        /// <summary>
        /// A system here never plays by itself and always stops duration seconds after Play,
        /// whereas a Unity system by default plays on awake and loops.
        /// </summary>
        public void Play() { stopsAt = Time.time + duration; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;
        /// <summary>What the source played last, as a listener would hear it (not Unity API).</summary>
        public AudioClip lastPlayed;
        public void Play() { isPlaying = true; lastPlayed = clip; }
        /// <summary>
        /// Here PlayOneShot ignores volumeScale and no clip ending clears isPlaying, unlike Unity,
        /// which scales the shot by volumeScale and turns isPlaying false when a clip that does not
        /// loop ends.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { lastPlayed = oneShot; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The states played and triggers set, in order (not Unity API).</summary>
        public List<string> record = new List<string>();
        /// <summary>What the controller's clips hold: a clip's length and the events at its end (not Unity API).</summary>
        public Dictionary<string, (float length, string[] events)> clips = new Dictionary<string, (float, string[])>();

        public void AddClip(string trigger, float length, params string[] events) { clips[trigger] = (length, events); }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { record.Add(stateName); }
        public void SetTrigger(string name)
        {
            record.Add(name);
            if (clips.TryGetValue(name, out var clip))
                foreach (var e in clip.events) Engine.clipEvents.Add((this, e, Engine.time + clip.length));
        }
    }

    public static class ColorUtility
    {
        static string Hex(float v) => ((int)Math.Round(Mathf.Clamp01(v) * 255)).ToString("X2");
        public static string ToHtmlStringRGBA(Color c) => Hex(c.r) + Hex(c.g) + Hex(c.b) + Hex(c.a);
    }

    public static class RectTransformUtility
    {
        /// <summary>Without a camera the canvas is an overlay, whose transforms are in screen pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            // This stub always returns true and ignores duration in CrossFadeAlpha below; Unity
            // returns false when the camera's ray misses the rectangle's plane, and fades alpha
            // over duration seconds.
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>The alpha that the last CrossFadeAlpha fades to (not Unity API).</summary>
        public float crossFadeAlpha = 1;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { crossFadeAlpha = alpha; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public float value, minValue, maxValue = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Engine.All().SelectMany(g => g.components.OfType<EventSystem>()).FirstOrDefault();
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }
}
