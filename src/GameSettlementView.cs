/*
 * Shows end-of-round results by counting two Text labels up from 0 to the best score and the round
 * score over 1.2 seconds with DOTween, killing both tweens on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using DG.Tweening.Core;

/// <summary> 游戏结算视图 </summary>
public class GameSettlementView : View<GameSettlementView> {

    public Text scoreText;//当局得分数值
    public Text maxScoreText;//最高分数值
    Tweener t1;
    Tweener t2;

    void Start() {
        base.Start();

        //DoTween的连续数值变化
        int s = 0;
        // The getter and setter tween the captured local s, and OnUpdate copies it into the label
        // on each tween update.
        t1 = DOTween.To(() => { return s; }, (x) => { s = x; }, GameData.MaxScore, 1.2f).OnUpdate(() => { maxScoreText.text = "" + s; });
        int s2 = 0;
        t2 = DOTween.To(() => { return s2; }, (x) => { s2 = x; }, GameControl.Score, 1.2f).OnUpdate(() => { scoreText.text = "" + s2; });
    }

    private void OnDestroy() {
        if(t1!=null)t1.Kill();
        if (t2 != null)t2.Kill();
    }

    /// <summary> 回到首页点击方法 </summary>
    public void Home() {
        MyCanvas.Main.ReturnTo(View<MainMenuView>.Info);
    }

}
