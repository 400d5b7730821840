/*
 * Demo of the Umeng analytics calls: Start initializes analytics with sample values and turns on
 * logging, and OnGUI draws two buttons that report a level start and finish.
 */
using UnityEngine;

namespace Umeng
{
  /// <summary>
  /// Example of UMeng
  /// </summary>
  public class Example : MonoBehaviour
  {
    void Start()
    {
      //  执行友盟统计的初始化，发送自定义事件
      //  启动的时候  
      Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
      //  设置打印Log可用  
      Umeng.Analytics.SetLogEnabled(true);
    }

    void OnGUI()
    {
        // Rects are in GUI pixels: x 150, y 100 and 300, each 500 wide and 100 high.
        if (GUI.Button(new UnityEngine.Rect(150, 100, 500, 100), "StartLevel"))
        {
            Umeng.GA.StartLevel("your level name");
        }
        if (GUI.Button(new UnityEngine.Rect(150, 300, 500, 100), "FinishLevel"))
        {
            Umeng.GA.FinishLevel("your level name");
        }
    }
  }
}
