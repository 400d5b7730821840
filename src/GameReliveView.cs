/*
 * Revive prompt: each button closes this view first, then tells GameControl to continue or end the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameReliveView : View<GameReliveView>
{
	
  public void Yes()
  {
    MyCanvas.Main.RemoveCurrentView ();
    GameControl.Instance.GameContinue ();
  }

  public void No()
  {
    MyCanvas.Main.RemoveCurrentView ();
    GameControl.Instance.GameOver ();
  }

}
