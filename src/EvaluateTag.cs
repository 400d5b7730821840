using UnityEngine;

/// <summary>
/// Praise over the game ("GOOD!" and up), rising and fading as an AddBallTag does.
/// </summary>
public static class EvaluateTag
{
    public static void Create(string text)
    {
        PrefabManager.New("EvaluateTag").GetComponent<AddBallTag>().Set(GameControl2.Instance.transform, Vector3.up * 200, text);
    }
}
