using UnityEngine;

/// <summary>
/// The combo count over the game, rising and fading as an AddBallTag does.
/// </summary>
public static class ComboTag
{
    public static void Create(int combo)
    {
        PrefabManager.New("ComboTag").GetComponent<AddBallTag>().Set(GameControl2.Instance.transform, Vector3.up * 300, combo + " Combo");
    }
}
