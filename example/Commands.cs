using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>The command language of the start: what a player's finger and keys, and a scene's buttons, do.</summary>
    public static class Commands
    {
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>Runs one command line (at least one frame) and returns what it prints.</summary>
        public static IEnumerable<string> Run(string line)
        {
            int hash = line.IndexOf('#');
            string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return Enumerable.Empty<string>();
            try { return Execute(words); }
            catch (Exception e) { return new[] { "error: " + e.Message }; }
        }

        static IEnumerable<string> Execute(string[] words)
        {
            switch (words[0])
            {
                case "wait": Host.Wait(Number(words[1])); break;
                case "down": Host.Down(Number(words[1]), Number(words[2])); break;
                case "move": Host.Move(Number(words[1]), Number(words[2])); break;
                case "up": Host.Up(); break;
                case "key": Host.Key(Enum.Parse<KeyCode>(words[1], true)); break;
                case "press": Press(words[1], words.Skip(2).ToArray()); Host.Frame(); break;
                case "show": Host.Frame(); return Host.Show().ToList();
                default: return new[] { "unknown command: " + words[0] };
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>A click on the object's Button, or what a button's or clip's event does: the method called with its arguments.</summary>
        static void Press(string objectName, string[] args)
        {
            GameObject target = Host.Find(objectName) ?? throw new ArgumentException("no object " + objectName);
            try { Call(target, args); }
            catch (Exception e) when (!(e is ArgumentException)) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        static void Call(GameObject target, string[] args)
        {
            if (args.Length == 0)
            {
                if (!target.activeInHierarchy) throw new ArgumentException(target.name + " is not shown");
                target.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                return;
            }
            foreach (var component in target.GetComponents<MonoBehaviour>())
            {
                var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == args[0] && m.GetParameters().Length >= args.Length - 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (method == null) continue;
                var parameters = method.GetParameters();
                object[] values = parameters.Select((p, i) => i + 1 < args.Length ? Convert(args[i + 1], p.ParameterType)
                    : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                method.Invoke(component, values);
                return;
            }
            throw new ArgumentException(target.name + " has no method " + args[0]);
        }

        static object Convert(string word, Type type) =>
            type.IsEnum ? Enum.Parse(type, word, true)
            : type == typeof(string) ? word
            : type == typeof(TimeSpan) ? TimeSpan.Parse(word, CultureInfo.InvariantCulture)
            : System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }
}
