using UnityEngine;

namespace Umeng
{
  /// <summary>
  /// Umeng manager。
  /// 这个脚本挂载到一个公共的物体上，不会被销毁，全局只有一个的实例。
  /// This script is not destoried, there is only one instance in the global scene
  /// </summary>
  public class UmengManager : MonoBehaviour
  {
    void Awake()
    {
      DontDestroyOnLoad(this.transform.gameObject);
    }

    void OnApplicationPause (bool isPause)
    {           
      if (isPause == true) 
      {
        Umeng.Analytics.onPause ();
      } else
      {
        Umeng.Analytics.onResume ();
      }
    }
        
#if UNITY_ANDROID
    void OnApplicationQuit ()
    {
      Umeng.Analytics.onKillProcess ();
    }
#endif
  }
}
