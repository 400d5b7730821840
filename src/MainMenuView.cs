/*
 * Main menu that loops a tap-hint fade and a bouncing ball, shows the best score and coins, and
 * sends its buttons to the game modes, shop, leaderboard, sharing, sound and a rewarded ad. Each
 * mode button fades into its game view and increments GameData.GameCount at once, before the fade
 * completes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuView : View<MainMenuView>
{
  public Image soundImage;
  public CanvasGroup tapInfo;
  public GameObject rewardGO;
  public GameObject ballGO;
  public Text bestRound;
  public Text Coin;

  void Awake()
  {
    base.Awake ();
  }

  void Start ()
  {
    base.Start ();
    Refresh ();
    // Loops forever between alpha 0.1 and 1, taking 0.9 s each way.
    DOTween.Sequence ().Append (tapInfo.DOFade (0.1f, 0.9f)).Append (tapInfo.DOFade (1, 0.9f)).SetLoops (-1);
    // Moving the ball down 50 units first makes that lowered spot the jump's end point, so it hops
    // 100 units up and lands back there every 0.7 s.
    ballGO.transform.localPosition += Vector3.down * 50;
    ballGO.transform.DOLocalJump(ballGO.transform.localPosition,100,1,0.7f).SetLoops(-1);
    Coin.text = GameData.Coin.ToString ();
  }

  void Update()
  {
    // Escape, which is also the Android back key, quits the app.
    if (Input.GetKeyDown (KeyCode.Escape)) {
      Application.Quit ();
    }
  }

  public override void Refresh ()
  {
    base.Refresh ();
    if (SoundManager.SoundState) {
      soundImage.gameObject.SetActive (true);
    } else {
      soundImage.gameObject.SetActive (false);
    }
    // The label named bestRound shows the best score.
    bestRound.text = GameData.BBTMaxScore.ToString ();
    Coin.text = GameData.Coin.ToString ();
  }

  public void StartGame ()
  {
    Debug.Log ("on click");
    ViewTransition.Fade (()=> {
      MyCanvas.Main.IntoView (View<GameView2>.Info);
    });
    GameData.GameCount++;
  }

  public void Mode1()
  {
    ViewTransition.Fade (()=> {
      MyCanvas.Main.IntoView(View<GameView>.Info);
    });
    GameData.GameCount++;
  }

  /// <summary>
  /// Same behaviour as StartGame.
  /// </summary>
  public void Mode2()
  {
    ViewTransition.Fade (()=> {
      MyCanvas.Main.IntoView (View<GameView2>.Info);
    });
    GameData.GameCount++;
  }

  /// <summary>
  /// Builds the confirm view, then writes the chosen type into its Current. For example, 2 picks
  /// Power, and any index outside 0–5 leaves the type unchanged.
  /// </summary>
  public void Ad2Ball(int bt)
  {
    View<ConfirmAd2BallView>.GetInstance ();
    switch (bt) {
      case 0:
        View<ConfirmAd2BallView>.Current.ballType = Ball.BallType.SlowZone;
        break;
      case 1:
        View<ConfirmAd2BallView>.Current.ballType = Ball.BallType.Missile;
        break;
      case 2:
        View<ConfirmAd2BallView>.Current.ballType = Ball.BallType.Power;
        break;
      case 3:
        View<ConfirmAd2BallView>.Current.ballType = Ball.BallType.Enlarge;
        break;
      case 4:
        View<ConfirmAd2BallView>.Current.ballType = Ball.BallType.BottomWall;
        break;
      case 5:
        View<ConfirmAd2BallView>.Current.ballType = Ball.BallType.FloatBoard;
        break;
    }
  }

  public void Shop()
  {
    ViewTransition.Fade (()=> {
      MyCanvas.Main.IntoView (View<ShopView>.Info);
    });
  }



  public void GameCenter()
  {
    TJSDK.ShowRanking ("YOUR_LEADERBOARD_ID");
  }

  public void Share()
  {
    TJSDK.Share (null);
  }

  public void Comment()
  {
  }

  public void Sound()
  {
    SoundManager.SoundState = !SoundManager.SoundState;
    Refresh ();
  }

  /// <summary>
  /// On 展示成功 it adds 20 coins and stores today's date as the daily reward date.
  /// </summary>
  public void ADReward()
  {
    CallBackInfo callBackInfo = new CallBackInfo ();
    callBackInfo.Add (TJVungle.ADResult.展示成功.ToString (), () => {
      GameData.Coin += 20;
      GameData.DailyRewardDate = DateTime.Now.Date;
      Refresh ();
    });
    TJSDK.ShowIncentivized (callBackInfo);
  }
}
