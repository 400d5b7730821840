/*
 * Caches sprites from Resources by path. Init preloads each name listed, one per line, in the
 * SpriteList text asset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// resources批量加载图片的方法，需要遍历文件生成
/// </summary>
public class SpriteManager : MonoBehaviour {
    private static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Keeps repeated Awake calls from reloading the list.
    /// </summary>
    private static bool isInit = false;
    public const string FileName = "SpriteList";
    public const string Filter = "jpg|png";

    void Awake()
    {
        Init();
    }
    public static void Init()
    {
        if(isInit)
        {
            return;
        }
        string content = Resources.Load<TextAsset>(FileName).text;
        string[] names = content.Split('\n');
        foreach(string name in names)
        {
            Sprites[name] = Resources.Load<Sprite>(name);
        }
        isInit = true;
    }
    public static Sprite Load(string path)
    {
        // Caches a miss on first request, storing even a null result so later calls return it
        // directly.
        if (!Sprites.ContainsKey(path))
        {
            Sprites[path] = Resources.Load<Sprite>(path);
        }
        return Sprites[path];
    }
}
