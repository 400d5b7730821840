/*
 * Pause overlay that freezes scaled time while open and toggles the global music and sound flags,
 * showing each close icon while its channel is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePauseView : View<GamePauseView>
{
  public GameObject musicClose;
  public GameObject soundClose;

  void Start()
  {
    base.Start ();
    // GoOn restores timeScale only after the fade-out ends, while Home restores it before
    // returning to the main menu.
    Time.timeScale = 0;
    RefreshUI ();
  }

  public void RefreshUI()
  {
    if (SoundManager.MusicState) {
      musicClose.SetActive (false);
    } else {
      musicClose.SetActive (true);
    }
    if (SoundManager.SoundState) {
      soundClose.SetActive (false);
    } else {
      soundClose.SetActive (true);
    }
  }

  public void GoOn()
  {
    ViewTransition.Fade (()=> {
      MyCanvas.Main.RemoveCurrentView();
    }).OnEnd (()=> {
      Time.timeScale = 1;
    });
  }

  public void Home()
  {
    ViewTransition.Fade (() => {
      Time.timeScale = 1;
      MyCanvas.Main.ReturnTo (View<MainMenuView>.Info);
    });
  }

  public void Music()
  {
    SoundManager.MusicState = !SoundManager.MusicState;
    RefreshUI ();
  }

  public void Sound()
  {
    SoundManager.SoundState = !SoundManager.SoundState;
    RefreshUI ();
  }
}
