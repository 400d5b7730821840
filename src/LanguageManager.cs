using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts of the system language, from Resources "Language/&lt;language&gt;" as key=value lines.
/// </summary>
public static class LanguageManager
{
  public static List<LanguageItem> languageItems = new List<LanguageItem> ();
  static Dictionary<SystemLanguage, Dictionary<string, string>> tables = new Dictionary<SystemLanguage, Dictionary<string, string>> ();

  /// <summary>
  /// The key itself where the language has no table or the table no entry.
  /// </summary>
  public static string Get (string key)
  {
    Dictionary<string, string> table;
    if (!tables.TryGetValue (Application.systemLanguage, out table)) {
      table = new Dictionary<string, string> ();
      TextAsset asset = Resources.Load<TextAsset> ("Language/" + Application.systemLanguage);
      if (asset != null) {
        foreach (string line in asset.text.Split ('\n')) {
          int i = line.IndexOf ('=');
          if (i > 0) {
            table [line.Substring (0, i)] = line.Substring (i + 1).TrimEnd ('\r').Replace ("\\n", "\n");
          }
        }
      }
      tables [Application.systemLanguage] = table;
    }
    string text;
    return table.TryGetValue (key, out text) ? text : key;
  }
}
