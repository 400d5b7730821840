using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A counted overlay that blocks the canvas's input while an ad plays: the first Add shows it,
/// the Sub that brings the count back to 0 hides it.
/// </summary>
public class ProtectImage : MonoBehaviour
{
  static ProtectImage Instance = null;
  static int Count = 0;

  /// <summary>
  /// parent null puts the overlay on the canvas; dim darkens it, else it is clear.
  /// </summary>
  public static void Add (Transform parent, bool dim)
  {
    if (Count++ == 0) {
      Instance = PrefabManager.New ("ProtectImage").GetComponent<ProtectImage> ();
      Instance.transform.SetParent (parent != null ? parent : MyCanvas.Main.transform, false);
      Instance.transform.SetAsLastSibling ();
      Instance.GetComponent<Image> ().color = dim ? new Color (0, 0, 0, 0.5f) : Color.clear;
    }
  }

  public static void Sub ()
  {
    if (Count > 0 && --Count == 0) {
      Destroy (Instance.gameObject);
    }
  }
}
