/*
 * HUD for the GameControl2 mode. It shows the banner ad while open, hides it on destroy, and
 * rewrites the coin, best round, round and score labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameView2 : View<GameView2>
{
  public Text coinText;
  public Text passCountText;
  public Text bestScoreText;
  public Text scoreText;

  void OnDestroy ()
  {
    base.OnDestroy ();
    TJSDK.ShowBanner (false);
  }

  void Start ()
  {
    base.Start ();
    TJSDK.ShowBanner (true);
  }

  void Update()
  {
    coinText.text = GameData.Coin.ToString ();
    bestScoreText.text = GameData.BBTMaxRound.ToString ();
    // The localized format string receives passRow as {0}.
    passCountText.text = string.Format (LanguageManager.Get ("Round {0}"), GameControl2.Instance.passRow);
    scoreText.text = GameControl2.Instance.score.ToString ();
  }

  public void Pause ()
  {
    // Opens pause directly, without the fade GameView uses.
    View<GamePauseView2>.GetInstance ();
  }
}
