/*
 * Caches prefabs from Resources by path. Init preloads every name listed, one per line, in the
 * PrefabList text asset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// resources批量加载预制体的方法，需要遍历文件生成
/// </summary>
public class PrefabManager : MonoBehaviour {
    private static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Makes Init run once per session, however many instances wake.
    /// </summary>
    private static bool isInit = false;
    public const string FileName = "PrefabList";
    public const string Filter = "prefab";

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
            Prefabs[name] = Resources.Load<GameObject>(name);
        }
        isInit = true;
    }
    public static GameObject Load(string path)
    {
        // Caches a miss on first request, storing even a null result so the path is not loaded
        // again.
        if (!Prefabs.ContainsKey(path))
        {
            Prefabs[path] = Resources.Load<GameObject>(path);
        }
        return Prefabs[path];
    }
    public static GameObject New(string path)
    {
        // Returns a fresh instance of the cached prefab.
        return Instantiate(Load(path));
    }
}
