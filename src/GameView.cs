/*
 * HUD for the GameControl mode. It shows the icon of the current ad ball type, opens the pause
 * view through a fade, and keeps one skill tag per ball type under skillTagContent. Awake
 * publishes the view in the static Instance so game code can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameView : View<GameView>
{
  public static GameView Instance;
  public Image adBallImage;
  public RectTransform skillTagContent;

  void Awake()
  {
    base.Awake ();
    Instance = this;
  }

  void Start ()
  {
    base.Start ();
    RefreshUI ();
  }

  public void RefreshUI()
  {
    adBallImage.gameObject.SetActive (true);
    // Any type without a case here hides the icon.
    switch (GameControl.AdBallType) {
      case Ball.BallType.Missile:
        adBallImage.sprite = SpriteManager.Load ("Ball/0_0001_图层-3");
        break;
      case Ball.BallType.BottomWall:
        adBallImage.sprite = SpriteManager.Load ("Ball/0_0007_图层-9");
        break;
      case Ball.BallType.FloatBoard:
        adBallImage.sprite = SpriteManager.Load ("Ball/0_0003_图层-5");
        break;
      case Ball.BallType.SlowZone:
        adBallImage.sprite = SpriteManager.Load ("Ball/0_0000_图层-2");
        break;
      case Ball.BallType.Enlarge:
        adBallImage.sprite = SpriteManager.Load ("Ball/0_0006_图层-8");
        break;
      case Ball.BallType.Power:
        adBallImage.sprite = SpriteManager.Load ("Ball/0_0004_图层-6");
        break;
      default:
        adBallImage.gameObject.SetActive (false);
        break;
    }
    Debug.Log ("GameControl.AdBallType = " + GameControl.AdBallType);
  }

  public void Pause ()
  {
    ViewTransition.Fade (()=> {
      View<GamePauseView>.GetInstance ();
    });
  }

  /// <summary>
  /// Only the six listed types get tags, and every other type returns early. An existing tag for
  /// the type is reused and reset, so repeated calls restart one tag instead of stacking copies.
  /// </summary>
  public void AddSkillTag(Ball.BallType bt)
  {
    switch (bt) {
      case Ball.BallType.FloatBoard:
      case Ball.BallType.Missile:
      case Ball.BallType.BottomWall:
      case Ball.BallType.SlowZone:
      case Ball.BallType.Enlarge:
      case Ball.BallType.Power:
        break;
      default:
        return;
    }
    SkillTag st = SkillTag.SkillTags.Find (item => { 
      return item.ballType == bt;
    });
    if (st == null) {
      // A new tag is created under skillTagContent only when the search finds none.
      st = PrefabManager.New ("SkillTag").GetComponent<SkillTag> ();
      st.transform.SetParent (skillTagContent, false);
      st.ballType = bt;
    }
    st.Reset ();
  }

  public void AdBallClick()
  {
    // The ad ball effect is applied by GameControl, not by this view.
    GameControl.Instance.ApplyAdBallEffect ();
  }
  	
}
