// Not Unity API: the host's side of the engine stand-in, for the start (example/) and the tests.
// It registers and loads scenes by build index, steps frames, feeds the finger and the keys, and
// lists what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static void AddScene(int buildIndex, Action build) => Engine.scenes[buildIndex] = build;

        /// <summary>Builds the scene with that build index in place of the current one and wakes it.</summary>
        public static void LoadScene(int buildIndex) => Engine.LoadScene(buildIndex);
        public static int CurrentScene => Engine.currentScene;

        /// <summary>Marks an object as an asset (a prefab): outside the scene, never woken or updated.</summary>
        public static T Asset<T>(T go) where T : Object
        {
            if (go is GameObject g) { g.isAsset = true; Engine.roots.Remove(g.transform); }
            return go;
        }

        public static void Frame(int count = 1) { for (int i = 0; i < count; i++) Engine.Frame(); }
        public static void Wait(float seconds) => Frame(Math.Max(1, (int)Math.Ceiling(seconds * 60 - 1e-3)));

        static Vector3 ToScreen(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y));
        public static void Down(float x, float y) { Input.Press(ToScreen(x, y)); Frame(); }
        public static void Move(float x, float y) { Input.MoveTo(ToScreen(x, y)); Frame(); }
        public static void Up() { Input.Release(); Frame(); }
        public static void Key(KeyCode key) { Input.QueueKey(key); Frame(); }

        /// <summary>The scene's objects, active or not, depth first.</summary>
        public static IEnumerable<GameObject> Objects => Engine.All();
        public static GameObject Find(string name) => Objects.FirstOrDefault(g => g.name == name || Path(g) == name);

        public static string Path(GameObject g) =>
            g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

        /// <summary>Each active Text and TextMesh, with its object's path.</summary>
        public static IEnumerable<string> Show() =>
            Objects.Where(g => g.activeInHierarchy).SelectMany(g =>
                g.components.OfType<Text>().Where(t => t.enabled).Select(t => t.text)
                    .Concat(g.components.OfType<TextMesh>().Select(t => t.text))
                    .Select(text => Path(g) + ": " + text.Replace("\n", " / ")));
    }
}
