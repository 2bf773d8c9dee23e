// Stand-in for NGUI's Localization: Get(key) from the key table shipped with the game's resources ("Localization", a CSV with
// a row per key and a column per language, the first row naming the languages); a missing key returns the key (NGUI cannot be had here).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> table;
    static string[] languages = new string[0];
    static string current;

    public static string language
    {
        get { Load(); return current; }
        // This setter only stores the choice. NGUI, on a language change, calls its onLocalize
        // handlers and broadcasts OnLocalize so labels redraw, so here any text already shown
        // keeps the old language.
        set { Load(); if (System.Array.IndexOf(languages, value) >= 0) { current = value; PlayerPrefs.SetString("Language", value); } }
    }

    static void Load()
    {
        if (table != null && table.Count > 0) return;   // loaded; an empty table (no resources registered yet) is read again
        table = new Dictionary<string, string[]>();
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null) return;
        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        for (int i = 1; i < rows.Count; i++)
            if (rows[i].Count > 1 && rows[i][0].Length > 0) table[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
        string saved = PlayerPrefs.GetString("Language", languages.Length > 0 ? languages[0] : null);
        current = System.Array.IndexOf(languages, saved) >= 0 ? saved : (languages.Length > 0 ? languages[0] : null);
    }

    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(cell.ToString()); cell.Clear();
                rows.Add(row); row = new List<string>();
            }
            else cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
        return rows;
    }

    public static bool Exists(string key) { Load(); return table.ContainsKey(key); }
    public static string Get(string key) { return Get(key, true); }
    public static string Get(string key, bool warnIfMissing)
    {
        if (string.IsNullOrEmpty(key)) return null;
        Load();
        int index = System.Array.IndexOf(languages, current);
        if (table.TryGetValue(key, out string[] values) && index >= 0 && index < values.Length && values[index].Length > 0)
            return values[index].Replace("\\n", "\n");
        if (warnIfMissing) Debug.LogWarning("Localization key not found: '" + key + "' for language " + current);
        return key;
    }
    public static string Format(string key, params object[] parameters) { return string.Format(Get(key), parameters); }
}
