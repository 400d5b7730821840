using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The scene's canvas: holds the views and their history. Its Start opens the main menu.
/// </summary>
public class MyCanvas : MonoBehaviour
{
  public static MyCanvas Main = null;
  public Stack<ViewInfo> Histroy = new Stack<ViewInfo> ();
  public Stack<BaseView> Views = new Stack<BaseView> ();

  public BaseView CurrentView { get { return Views.Count > 0 ? Views.Peek () : null; } }

  /// <summary>
  /// Canvas units to world units along x.
  /// </summary>
  public float ScaleX { get { return transform.localScale.x; } }

  void Awake ()
  {
    Main = this;
  }

  void Start ()
  {
    IntoView (View<MainMenuView>.Info);
  }

  public void IntoView (ViewInfo info)
  {
    while (Views.Count > 0) {
      Destroy (Views.Pop ().gameObject);
    }
    info.GetInstance ();
  }

  public void RemoveCurrentView ()
  {
    Destroy (Views.Pop ().gameObject);
    Histroy.Pop ();
  }

  /// <summary>
  /// Opens the view anew, its history entry and the ones above it gone.
  /// </summary>
  public void ReturnTo (ViewInfo info)
  {
    while (Histroy.Count > 0 && Histroy.Pop () != info) {
    }
    IntoView (info);
  }

  public void ReturnRoot ()
  {
    ReturnTo (Histroy.Last ());
  }
}
