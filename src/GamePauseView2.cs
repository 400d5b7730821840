/*
 * Freezes game time while shown: Start sets Time.timeScale to 0 and OnDestroy sets it back to 1,
 * so time resumes only once the view is destroyed.
 */
using UnityEngine;
using DG.Tweening;

/// <summary> 游戏暂停视图 </summary>
public class GamePauseView2 : View<GamePauseView2> {

    private void OnDestroy() {
        base.OnDestroy();
        Time.timeScale = 1;//自动恢复世界
    }

    private void Start() {
        base.Start();
        Time.timeScale = 0;//暂停世界
    }

    private void Update() {
    }

    /// <summary> 回到首页(的淡入淡出效果) </summary>
    public void BackToTitle() {
        ViewTransition.Fade(() => { MyCanvas.Main.ReturnRoot(); });
    }

    /// <summary> 继续游戏点击方法 </summary>
    public void Resume() {
        MyCanvas.Main.RemoveCurrentView();
    }
}
