/*
 * Shop screen that refreshes each theme item and the coin label, goes back through a fade straight
 * to the root view rather than the previous one, and punches the coin label's scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopView : View<ShopView>
{
  DG.Tweening.Tween coinTween;
  public ShopThemeItem[] themeItems;
  public Text coinText;

  void Start ()
  {
    base.Start ();
    Refresh ();
  }

  void Update ()
  {
  }

  public override void Refresh ()
  {
    base.Refresh ();
    // A null theme array skips the item refresh but still updates the coin label.
    if(themeItems!=null){
      foreach (ShopThemeItem item in themeItems) {
        item.Refresh ();
      }
    }
    coinText.text = GameData.Coin.ToString ();
  }

  public override void ReturnLastView()
  {
    ViewTransition.Fade (()=> {
      MyCanvas.Main.ReturnRoot();
    });
  }

  /// <summary>
  /// Killing a running punch and resetting the scale first keeps repeated calls from leaving the
  /// label stuck at a mid-punch size.
  /// </summary>
  public void DoCoin ()
  {
    if (coinTween != null) {
      coinTween.Kill ();
      coinText.transform.localScale = Vector3.one;
    }
    coinTween = coinText.transform.DOPunchScale (Vector3.one * 0.3f, 0.6f).OnComplete (()=> {
      coinText.transform.localScale = Vector3.one;
    });
  }
}
