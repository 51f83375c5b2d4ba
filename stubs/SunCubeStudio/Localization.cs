// Stand-in for the SunCubeStudio localization package (not the package), written from the game's
// calls: a singleton service holding the current language and a UILocalization component that
// shows its key's text. The table is Assets/Resources/Localization/localize.csv, with a header
// "Key,English,Russian,..." and one row per key.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One live instance of T, made on first use and kept across scene loads.</summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject holder = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<T>();
            }
            return instance;
        }
    }
}

/// <summary>The current language; setting it re-localizes every UILocalization. The choice is
/// remembered in PlayerPrefs under "Localization".</summary>
public class LocalizationService : MonoSingleton<LocalizationService>
{
    const string PrefKey = "Localization";
    string language;
    Dictionary<string, Dictionary<string, string>> table;

    public string Localization
    {
        get => language ?? (language = PlayerPrefs.GetString(PrefKey, "English"));
        set
        {
            language = value;
            PlayerPrefs.SetString(PrefKey, value);
            foreach (SunCubeStudio.Localization.UILocalization ui in FindObjectsOfType<SunCubeStudio.Localization.UILocalization>())
                ui.Localize();
        }
    }

    /// <summary>The key's text in the current language, else in English, else the key itself.</summary>
    public string GetText(string key)
    {
        if (table == null) table = Load();
        if (!table.TryGetValue(key, out Dictionary<string, string> row)) return key;
        if (row.TryGetValue(Localization, out string text) && text.Length > 0) return text;
        return row.TryGetValue("English", out text) ? text : key;
    }

    static Dictionary<string, Dictionary<string, string>> Load()
    {
        Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
        TextAsset csv = Resources.Load<TextAsset>("Localization/localize");
        if (csv == null) return result;
        List<string> header = null;
        foreach (string line in csv.text.Replace("\r", string.Empty).Split('\n'))
        {
            if (line.Trim().Length == 0) continue;
            List<string> cells = SplitCsv(line);
            if (header == null) { header = cells; continue; }
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int i = 1; i < header.Count && i < cells.Count; i++) row[header[i]] = cells[i];
            result[cells[0]] = row;
        }
        return result;
    }

    static List<string> SplitCsv(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
            else if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells;
    }
}

namespace SunCubeStudio.Localization
{
    /// <summary>Shows the text of Key, in the current language, in the Text of its object.</summary>
    public class UILocalization : MonoBehaviour
    {
        [SerializeField] string key = string.Empty;

        public string Key
        {
            get => key;
            set { key = value; Localize(); }
        }

        void Start() => Localize();

        internal void Localize()
        {
            Text text = GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(key)) text.text = LocalizationService.Instance.GetText(key);
        }
    }
}
