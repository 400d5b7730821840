using UnityEngine;

/// <summary>
/// Asks before an ad that grants a power-up ball for the next paddle game.
/// </summary>
public class ConfirmAd2BallView : View<ConfirmAd2BallView>
{
  public Ball.BallType ballType;

  public void Yes ()
  {
    CallBackInfo callBackInfo = new CallBackInfo ();
    callBackInfo.Add (TJVungle.ADResult.展示成功.ToString (), () => {
      GameControl.AdBallType = ballType;
    });
    TJSDK.ShowIncentivized (callBackInfo);
    MyCanvas.Main.RemoveCurrentView ();
  }

  public void No ()
  {
    MyCanvas.Main.RemoveCurrentView ();
  }
}
