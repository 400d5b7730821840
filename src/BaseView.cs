using UnityEngine;

public class BaseView : MonoBehaviour
{
  protected void Awake ()
  {
  }

  public virtual void Refresh ()
  {
  }

  /// <summary>
  /// Goes back to the view opened before this one.
  /// </summary>
  public virtual void ReturnLastView ()
  {
    MyCanvas.Main.Histroy.Pop ();
    MyCanvas.Main.ReturnTo (MyCanvas.Main.Histroy.Peek ());
  }
}
