/*
 * End-of-run screen for the GameControl2 mode. On Start it raises the stored best round, score and
 * combo wherever this run beat them, counts the run's numbers up from zero over 1.2 s, and submits
 * the best score. If the run hasn't been revived, a pulsing revive prompt counts down five
 * seconds. Revive plays a rewarded ad whose callbacks choose between DoRevive and DoOver, and an
 * expired timer calls DoOver. Every tween is held in a field so OnDestroy can kill it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameSettlementView2 : View<GameSettlementView2>
{

  public Text coinText;
  public Text scoreText;
  public Text bestText;

  public Text currentRound;
  public Text currentScore;
  public Text currentCombo;
  public Text bestRound;
  public Text bestScore;
  public Text bestCombo;

  public Text reviveTimeText;

  public GameObject scoreNew;
  public GameObject roundNew;
  public GameObject comboNew;

  public GameObject reviveGO;

  public CanvasGroup tapInfo;

  public Image soundImage;

  /// <summary>
  /// The count-up tweens are held so OnDestroy can stop them writing to labels that belong to a
  /// destroyed view.
  /// </summary>
  Tweener t1;
  Tweener t2;
  Tweener t3;
  Sequence t4;
  Sequence t5;

  /// <summary>
  /// Seconds left on the revive countdown. It is decremented only while reviveGO is active.
  /// </summary>
  private float waitReviveTime = 5;

  void OnDestroy()
  {
    if (t1 != null) {
      t1.Kill ();
    }
    if (t2 != null) {
      t2.Kill ();
    }
    if (t3 != null) {
      t3.Kill ();
    }
    if (t4 != null) {
      t4.Kill ();
    }
    if (t5 != null) {
      t5.Kill ();
    }
  }

  void Start ()
  {
    base.Start ();
    // Bests are updated before Refresh, so the best labels already include this run.
    if (GameData.BBTMaxRound < GameControl2.Round) {
      GameData.BBTMaxRound = GameControl2.Round;
    }
    if (GameData.BBTMaxScore < GameControl2.Score) {
      GameData.BBTMaxScore = GameControl2.Score;
    }
    if (GameData.BBTMaxCombo < GameControl2.Combo) {
      GameData.BBTMaxCombo = GameControl2.Combo;
    }
    Refresh ();
    int number1 = 0;
    // Tweens a local int from 0 to the run's score over 1.2 s and writes each intermediate value
    // to the label on every update.
    t1 = DOTween.To (()=> {
      return number1;
    }, x=> {
      number1=x;
    }, GameControl2.Score, 1.2f).OnUpdate(()=>{
      currentScore.text=string.Empty+number1;
    });
    int number2 = 0;
    t2 = DOTween.To (()=> {
      return number2;
    }, x=> {
      number2=x;
    }, GameControl2.Round, 1.2f).OnUpdate(()=>{
      currentRound.text=string.Empty+number2;
    });
    int number3 = 0;
    t3 = DOTween.To (()=> {
      return number3;
    }, x=> {
      number3=x;
    }, GameControl2.Combo, 1.2f).OnUpdate(()=>{
      currentCombo.text=string.Empty+number3;
    });
    if (GameControl2.Instance.revived) {
      reviveGO.SetActive (false);
    } else {
      reviveGO.SetActive (true);
      // The tap hint stays hidden while the revive offer is showing.
      tapInfo.gameObject.SetActive(false);
    }
    // Endless loops, killed when the view is destroyed.
    t4 = DOTween.Sequence ().Append (tapInfo.DOFade (0.1f, 0.9f)).Append (tapInfo.DOFade (1, 0.9f)).SetLoops (-1);
    // Starting at 0.95 makes the pulse swing between 0.95 and 1.05 from its first step.
    reviveGO.transform.localScale = Vector3.one * 0.95f;
    t5 = DOTween.Sequence ().Append (reviveGO.transform.DOScale (Vector3.one * 1.05f, 0.3f)).Append (reviveGO.transform.DOScale (Vector3.one * 0.95f, 0.3f)).SetLoops (-1);
    TJSDK.SubmitScore ("YOUR_LEADERBOARD_ID", GameData.BBTMaxScore);
  }

  /// <summary>
  /// Counts the revive offer down in fixed steps. ToString("0") rounds, so 4.6 s left shows "5". At
  /// zero it disables itself, so DoOver and the view removal happen only once.
  /// </summary>
  void FixedUpdate ()
  {
    if (reviveGO.activeSelf) {
      waitReviveTime -= Time.fixedDeltaTime;
      if (waitReviveTime > 0) {
        reviveTimeText.text = waitReviveTime.ToString ("0");
      } else {
        enabled = false;
        GameControl2.Instance.DoOver ();
        MyCanvas.Main.RemoveCurrentView ();
      }
    }
  }

  public override void Refresh ()
  {
    base.Refresh ();
    bestRound.text = GameData.BBTMaxRound.ToString ();
    bestScore.text = GameData.BBTMaxScore.ToString ();
    bestCombo.text = GameData.BBTMaxCombo.ToString ();
    coinText.text = GameData.Coin.ToString ();
    // The sound icon is shown while sound is on.
    soundImage.gameObject.SetActive (SoundManager.SoundState);
  }

  public void Home ()
  {
    ViewTransition.Fade (() => {
      MyCanvas.Main.ReturnRoot ();
    });
    // The interstitial is requested at once, without waiting for the fade.
    TJSDK.ShowInterstitial(null);
  }

  public void Replay ()
  {
    ViewTransition.Fade (() => {
      MyCanvas.Main.ReturnTo (View<GameView2>.Info);
    });
  }

  public void Shop ()
  {
    ViewTransition.Fade (() => {
      View<ShopView>.Create ();
    });
  }

  public void Share ()
  {
    TJSDK.Share(null);
  }

  /// <summary>
  /// Grants 20 coins only on the 展示成功 result, then refreshes the coin label.
  /// </summary>
  public void AdReward ()
  {
    CallBackInfo callBackInfo = new CallBackInfo ();
    callBackInfo.Add (TJVungle.ADResult.展示成功.ToString (), () => {
      GameData.Coin += 20;
      Refresh ();
    });
    TJSDK.ShowIncentivized (callBackInfo);
  }

  public void GameCenter()
  {
    TJSDK.ShowRanking ("YOUR_LEADERBOARD_ID");
  }

  public void Sound()
  {
    SoundManager.SoundState = !SoundManager.SoundState;
    Refresh ();
  }

  /// <summary>
  /// Disabling the view first stops the countdown from calling DoOver while the ad runs. videoOK is
  /// set by the 展示成功 callback and read when 关闭 fires, so only a closed ad that reported 展示成功
  /// revives. 没有广告 ends the game directly.
  /// </summary>
  public void Revive()
  {
    enabled = false;
    bool videoOK=false;
    CallBackInfo callBackInfo = new CallBackInfo ();
    callBackInfo.Add(TJVungle.ADResult.展示成功.ToString(),()=> {
      videoOK=true;
    });
    callBackInfo.Add (TJVungle.ADResult.关闭.ToString (), () => {
      MyCanvas.Main.RemoveCurrentView ();
      if (videoOK) {
        GameControl2.Instance.DoRevive ();
      } else {
        GameControl2.Instance.DoOver ();
      }
    });
    callBackInfo.Add (TJVungle.ADResult.没有广告.ToString (), () => {
      MyCanvas.Main.RemoveCurrentView ();
      GameControl2.Instance.DoOver ();
    });
    TJSDK.ShowIncentivized (callBackInfo);
  }
	
}
