using UnityEngine;

/// <summary>
/// The aiming guide of a player's first game: shown while waiting for a shot, hidden while a
/// volley flies.
/// </summary>
public class NewPlayControl : MonoBehaviour
{
    static NewPlayControl Instance = null;

    void Awake()
    {
        Instance = this;
        Show(true);
    }

    public static void OnOneShotStart()
    {
        Show(false);
    }

    public static void OnOneShotEnd()
    {
        Show(true);
    }

    static void Show(bool show)
    {
        if (Instance != null)
        {
            Instance.gameObject.SetActive(show && GameData.GameCount == 1);
        }
    }
}
