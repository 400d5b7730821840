/*
 * Treats the Text's initial content as a lookup key and rewrites the text from LanguageManager.Get
 * on each Refresh, filling in formats when any are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageTextItem : LanguageItem
{
    string source;
    Text text;
    public string[] formats;
    // Use this for initialization
    void Awake()
    {
        // This Awake hides the base one, so the explicit base call is what registers the item.
        base.Awake();
        text = GetComponent<Text>();
        source = text.text;
        for (int i = 0; i < formats.Length; i++)
        {
            // Turns a literal backslash-n typed in the inspector into a real line break.
            formats[i] = formats[i].Replace("\\n", "\n");
        }
    }
    public override void Refresh()
    {
        base.Refresh();
        if (formats != null && formats.Length > 0)
        {
            text.text = string.Format(LanguageManager.Get(source), formats);
        }
        else
        {
            text.text = LanguageManager.Get(source);
        }
    }
}
