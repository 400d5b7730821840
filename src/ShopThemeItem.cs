using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ball theme of the shop: bit 1 &lt;&lt; index in GameData.ThemeList and SelectTheme; index 9 is
/// the random theme.
/// </summary>
public class ShopThemeItem : MonoBehaviour
{
  public int index;
  public int price;
  public Text priceText;
  public GameObject selectedGO;

  bool Owned { get { return (GameData.ThemeList >> index & 1) > 0; } }

  public void Refresh ()
  {
    priceText.text = price.ToString ();
    priceText.gameObject.SetActive (!Owned);
    selectedGO.SetActive (GameData.SelectTheme == 1 << index);
  }

  /// <summary>
  /// Selects an owned theme, else buys it when the coins are enough.
  /// </summary>
  public void OnClick ()
  {
    if (Owned) {
      GameData.SelectTheme = 1 << index;
    } else if (GameData.Coin >= price) {
      GameData.Coin -= price;
      GameData.ThemeList |= 1 << index;
      ShopView.Current.DoCoin ();
    } else {
      return;
    }
    ShopView.Current.Refresh ();
  }
}
