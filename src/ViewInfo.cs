/*
 * Pairs a view's prefab path with the action that creates it. GetInstance runs that action and
 * does nothing when it is null.
 */
using UnityEngine;
using System;

public class ViewInfo
{
  public string Path;
  System.Action createMethod;

  public ViewInfo(string path, System.Action create)
  {
    this.Path = path;
    this.createMethod = create;
  }

  public void GetInstance ()
  {
    if (createMethod != null) {
        createMethod ();
    }
  }
}
