using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the current language, read from Resources/Language/{language}.txt, one
/// key=value a line (\n in a value is a newline).
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance;
    public Language language;

    private Dictionary<string, string> texts;
    private Language loaded;

    private void Awake()
    {
        Instance = this;
        Load();
    }

    private void Load()
    {
        loaded = language;
        texts = new Dictionary<string, string>();
        string[] lines = Resources.Load<TextAsset>("Language/" + language).text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            int eq = lines[i].IndexOf('=');
            if (eq > 0)
                texts[lines[i].Substring(0, eq)] = lines[i].Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// An unknown key throws KeyNotFoundException.
    /// </summary>
    public string LookUp(string key)
    {
        if (loaded != language)
            Load();
        return texts[key];
    }
}
