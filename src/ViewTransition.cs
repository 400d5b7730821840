using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class ViewTransition : MonoBehaviour
{
  public static ViewTransition Instance = null;

  public CanvasGroup canvasGroup;
  public System.Action toDo;
  public System.Action endToDo;
  float delay;

  const float FadeTime = 0.25f;
  Tween fadeTween;

  void Awake ()
  {
    Instance = this;
  }

  IEnumerator Start()
  {
    canvasGroup.alpha = 0;
    if (delay > 0) {
      yield return new WaitForSecondsRealtime (delay);
    }
    // A Fade call made before this point has its own fade-in, which this one replaces.
    if (fadeTween != null) {
      fadeTween.Kill ();
    }
    fadeTween = canvasGroup.DOFade (1, FadeTime).SetUpdate (true).OnComplete (() => {
      CompleteToDo ();
    });
  }

  void Update()
  {
    transform.SetAsLastSibling ();
  }

  void CompleteToDo ()
  {
    if (toDo != null) {
      toDo ();
    }
    transform.SetAsLastSibling ();
    fadeTween = canvasGroup.DOFade (0, FadeTime).SetUpdate (true).OnComplete (() => {
      // DestroyImmediate clears Instance through OnDestroy before endToDo runs, so a Fade called
      // inside endToDo builds a fresh overlay.
      DestroyImmediate (gameObject);
      if (endToDo != null) {
        endToDo ();
      }
    });
  }

  void OnDestroy()
  {
    Instance = null;
  }

  public static ViewTransition Fade (System.Action todo)
  {
    return Fade (todo, 0);
  }

  public static ViewTransition Fade (System.Action todo, float t)
  {
    if (Instance != null) {
      if (Instance.fadeTween != null) {
        Instance.fadeTween.Kill ();
      }
      Instance.toDo = todo;
      Instance.fadeTween = Instance.canvasGroup.DOFade (1, (1 - Instance.canvasGroup.alpha) * FadeTime).SetUpdate (true).OnComplete (() => {
        Instance.CompleteToDo ();
      });
    } else {
      Instance = PrefabManager.New ("ViewTransition").GetComponent<ViewTransition> ();
      Instance.transform.SetParent (MyCanvas.Main.transform, false);
      Instance.toDo = todo;
      // A new overlay waits t real-time seconds in Start before fading in.
      Instance.delay = t;
    }
    return Instance;
  }

  public void OnEnd(System.Action todo)
  {
    endToDo = todo;
  }
}
