/*
 * Registers itself in LanguageManager.languageItems from Awake until OnDestroy and calls Refresh
 * at Start; the base Refresh does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageItem : MonoBehaviour
{

    protected void OnDestroy()
    {
        LanguageManager.languageItems.Remove(this);
    }
    protected void Awake()
    {
        LanguageManager.languageItems.Add(this);
    }
    // Use this for initialization
    protected void Start()
    {
        Refresh();
    }

    public virtual void Refresh()
    {

    }
}
