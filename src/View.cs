/*
 * Generic base for view prefabs. The prefab path is "View/" plus T's type name, a static Current
 * tracks the live instance, and Start pushes the view's info and the view itself onto the canvas
 * history and view stacks.
 */
using UnityEngine;

public class View<T> : BaseView where T : class
{
  public static T Current = null;
  protected static string Path = "View/" + typeof(T).Name;
  public static ViewInfo Info=new ViewInfo(Path,Create);

  protected void OnDestroy()
  {
    Current = null;
  }

  protected void Awake()
  {
    base.Awake ();
    Current = GetComponent<T> ();
    transform.SetParent (MyCanvas.Main.transform, false);
  }

  protected void Start()
  {
    MyCanvas.Main.Histroy.Push (Info);
    MyCanvas.Main.Views.Push (this);
  }

  /// <summary>
  /// Returns Current straight after instantiating the prefab.
  /// </summary>
  public static T GetInstance()
  {
    Create ();
    return Current;
  }

  protected static void Create()
  {
    PrefabManager.New (Path);
  }

}
