using System;
using UnityEngine;

namespace Example
{
    /// <summary>The start: loads a scene (0 by default), runs frames and reads commands from standard input.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            Host.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
            Host.Frame(3);
            string line;
            while ((line = Console.ReadLine()) != null)
                foreach (string output in Commands.Run(line)) Console.WriteLine(output);
        }
    }
}
