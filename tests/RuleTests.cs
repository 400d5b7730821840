/*
 * States the rules that the mode tests rest on, each checked directly on the code that keeps it.
 * These cover ball damage per type, random drop order, box look by hp, row building in the
 * shooting mode, combo praise, revive conditions, the CallBackManager key store, ad calls per
 * platform and the view history stack. Most tests open a mode first, so that GameControl or
 * GameControl2 exists, and then call its members directly instead of playing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Theory]
    [InlineData(Ball.BallType.Normal, 0, false, 1)]
    [InlineData(Ball.BallType.Normal, 0, true, 2)]
    [InlineData(Ball.BallType.Expand, 2, false, 7)]
    [InlineData(Ball.BallType.Expand, 9, false, 13)]
    [InlineData(Ball.BallType.Bomb, 0, false, 8)]
    [InlineData(Ball.BallType.Flash, 0, false, 10)]
    [InlineData(Ball.BallType.Missile, 0, false, 0)]
    public void BallDamageByType(Ball.BallType type, int pops, bool power, int damage)
    {
        Do("press Mode1", "run 1");
        // The damage values are checked with the current box at 25 hp.
        GameControl.Instance.lastBox.SetHP(25);
        var go = new GameObject("ball");
        go.AddComponent<Rigidbody2D>();
        // The ball is built on a fresh object outside the game and is destroyed right after, so it
        // adds nothing to the scene.
        Ball ball = go.AddComponent<Ball>();
        ball.ballType = type;
        ball.popCount = pops;
        // Normal deals 1, doubled to 2 with power. Expand deals 7 at 2 pops and 13 at 9 pops. Bomb
        // deals 8, Flash 10 and Missile 0, because missiles do their damage through bullets.
        ball.isPower = power;
        Assert.Equal(damage, ball.DamageValue);
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void RandomDropsAreEachPowerUpOnceEnlargeFirstOnSmallBoard()
    {
        Do("press Mode1", "run 1");
        var all = new[] { Ball.BallType.Enlarge, Ball.BallType.Power, Ball.BallType.FloatBoard, Ball.BallType.Missile, Ball.BallType.BottomWall, Ball.BallType.SlowZone };
        // A board scaled down to 0.4 counts as small, which puts Enlarge first in the drop order.
        Board.Instance.transform.localScale = Vector3.one * 0.4f;
        // The order is random, so the check is repeated: each draw must hold all six power-ups
        // exactly once, with Enlarge first.
        for (int i = 0; i < 20; i++)
        {
            Ball.BallType[] types = Ball.GetRandomTypes();
            Assert.Equal(all.OrderBy(t => t), types.OrderBy(t => t));
            Assert.Equal(Ball.BallType.Enlarge, types[0]);
        }
    }

    [Theory]
    [InlineData(4, 1)]
    [InlineData(5, 2)]
    [InlineData(19, 3)]
    [InlineData(20, 4)]
    [InlineData(60, 6)]
    [InlineData(200, 13)]
    [InlineData(239, 13)]
    [InlineData(240, 14)]
    [InlineData(299, 15)]
    [InlineData(300, 16)]
    public void BoxLookFollowsStartingHp(int hp, int monster)
    {
        Do("press StartGame", "run 1");
        Box2 box = GameControl2.Instance.boxes[0];
        box.SetHP(hp);
        // The monster index rises with hp in steps: 4 gives 1, 5 gives 2, 19 gives 3, 20 gives 4,
        // both 200 and 239 give 13, then 240, 299 and 300 give 14, 15 and 16.
        Assert.Equal(monster, box.MonsterIndex);
        Assert.Same(Resources.Load<Sprite>("Monster/" + monster + "/1"), box.boxImage.sprite);
        // SetHP fills the hp bar, so it reads 1.
        Assert.Equal(1, box.HpLine.value);
    }

    [Fact]
    public void RowsHoldPlainBoxesCountdownBoxesCoinAndOneBallProp()
    {
        Do("press StartGame", "run 1");
        GameControl2 game = GameControl2.Instance;
        for (int row = 1; row <= 40; row++)
        {
            if (row > 1) game.AddLineBox();
            // Rows are 100 apart, with row 1 at local y 500, and props are matched to a row by
            // this exact y.
            float y = 100 * (4 + row);
            Box2[] boxes = game.boxes.Where(b => b.height == row).ToArray();
            Prop[] props = Enumerable.Range(0, game.boxContent.childCount).Select(i => game.boxContent.GetChild(i).GetComponent<Prop>())
                .Where(p => p != null && p.transform.localPosition.y == y).ToArray();
            // A countdown box starts at twice its row number in hp.
            int countdown = boxes.Count(b => b.hp == 2 * row);
            // The limit is Clamp(1 + row / 10, 1, 4) with integer division. Rows 1 to 9 have none,
            // rows 10 to 19 at most one, and from row 30 on at most three.
            Assert.True(countdown < Mathf.Clamp(1 + row / 10, 1, 4), "countdown boxes in row " + row);
            Assert.True(boxes.Length - countdown >= 1, "plain box in row " + row);
            Assert.Single(props, p => p.type == Prop.PropType.Ball);
            Assert.True(props.Count(p => p.type == Prop.PropType.Coin) <= 1);
            IEnumerable<float> columns = boxes.Select(b => b.transform.localPosition.x).Concat(props.Select(p => p.transform.localPosition.x));
            // A row holds at most six pieces, and no two pieces share a column.
            Assert.True(columns.Count() <= 6 && columns.Distinct().Count() == columns.Count(), "columns of row " + row);
        }
    }

    [Fact]
    public void ClearingTheOldestRowKeepsTheGameGoing()
    {
        Do("press StartGame", "run 1");
        // Six volleys before the seventh bring the game to Round 8.
        for (int i = 0; i < 6; i++) Volley();
        // Bombing every box of the first row must not end the game.
        foreach (Box2 box in GameControl2.Instance.boxes.Where(b => b.height == 1).ToArray()) box.Bomb();
        Volley();
        Assert.Contains("view: GameView2", Show);
        Assert.Contains("Round 8", Show);
    }

    [Fact]
    public void ComboTiersPraiseOnceEachScaledByBallCount()
    {
        Do("press StartGame", "run 1");
        GameControl2 game = GameControl2.Instance;
        for (int i = 0; i < 15; i++) game.AddCombo();
        string[] tags = Player.Active<AddBallTag>().Select(t => t.tagText.text).ToArray();
        // With one ball, 15 combos praise each tier once, in rising order. The first combo shows
        // no "Combo" tag, which leaves 14.
        Assert.Equal(new[] { "GOOD!", "GREAT!", "EXCELLENT!", "AMAZING!", "UNBELIEVABLE!" }, tags.Where(t => t.EndsWith("!")));
        Assert.Equal(14, tags.Count(t => t.EndsWith(" Combo")));
        game.combo = 0;
        game.AddBall(Vector3.zero);
        for (int i = 0; i < 5; i++) game.AddCombo();
        // With two balls, five combos give no new GOOD!, so the single GOOD! is the one from
        // before.
        Assert.Single(Player.Active<AddBallTag>(), t => t.tagText.text == "GOOD!");
        game.AddCombo();
        // The sixth combo gives GOOD!, so the tier threshold doubles with two balls (three combos
        // with one ball, as the shooting tests show).
        Assert.Equal(2, Player.Active<AddBallTag>().Count(t => t.tagText.text == "GOOD!"));
    }

    [Theory]
    [InlineData(5, 0, true)]
    [InlineData(6, 0, false)]
    [InlineData(6, 121, true)]
    public void ReviveOfferedForWeakBoxOrAfterTwoMinutes(int hp, float seconds, bool revive)
    {
        Do("press Mode1", "run 1");
        GameControl.Instance.lastBox.SetHP(hp);
        Do("run " + seconds, "enter BallNormal outTrigger", "run 0.1");
        // A box of 5 hp offers a revive at once. A box of 6 hp gets one only after more than two
        // minutes of play.
        Assert.Equal(revive, View<GameReliveView>.Current != null);
        // The game is stopped whether or not a revive is offered.
        Assert.False(GameControl.Instance.enabled);
    }

    [Fact]
    public void CallBacksChainUnderKeysAndClearWhenTaken()
    {
        int ran = 0;
        var cbi = new CallBackInfo();
        cbi.Add("a", () => ran++);
        // Callbacks added under the same name chain, so one Run adds 1 + 10.
        cbi.Add("a", () => ran += 10);
        string key = CallBackManager.Set(cbi);
        Assert.Matches(@"^\d+-\d+$", key);
        // Get with false leaves the entry stored, and the plain Get takes it. A run after it is
        // taken adds nothing, so the total stays 22.
        CallBackManager.Get(key, false).Run("a");
        CallBackManager.Get(key).Run("a");
        CallBackManager.Get(key).Run("a");
        Assert.Equal(22, ran);
        // A key for null, and a key that was cleared, give a Run that does nothing.
        CallBackManager.Get(CallBackManager.Set(null)).Run("a");
        key = CallBackManager.Set(cbi);
        CallBackManager.Clear(key);
        CallBackManager.Get(key).Run("a");
        var second = new CallBackInfo();
        second.Add("a", () => ran += 100);
        string first = CallBackManager.Set(new CallBackInfo());
        key = CallBackManager.Set(second);
        CallBackManager.Get(first);
        CallBackManager.Set(new CallBackInfo());
        // Taking one key and storing another does not disturb a key that is still held, so this
        // run adds 100.
        CallBackManager.Get(key).Run("a");
        Assert.Equal(122, ran);
        cbi.Set("a", null);
        // Setting the name to null drops the chain, and running an unknown name does nothing.
        cbi.Run("a");
        cbi.Run("b");
        Assert.Equal(122, ran);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true, true)]
    [InlineData(RuntimePlatform.IPhonePlayer, false, false)]
    [InlineData(RuntimePlatform.WindowsEditor, false, true)]
    public void IncentivizedAdAndBannerFollowPlatform(RuntimePlatform platform, bool android, bool rewarded)
    {
        Application.platform = platform;
        bool ran = false;
        var cbi = new CallBackInfo();
        cbi.Add(TJVungle.ADResult.展示成功.ToString(), () => ran = true);
        TJSDK.ShowIncentivized(cbi);
        TJSDK.ShowBanner(true);
        // The reward callback runs on Android and in the Editor but not on iPhone. Only Android
        // reaches the ad and banner calls.
        Assert.Equal(rewarded, ran);
        Assert.Equal(android, Logged("Vungle.playAd"));
        Assert.Equal(android, Logged("TJFacebookAD.ShowBanner(True)"));
        Do("ads off", "run 0.1");
        TJSDK.ShowIncentivized(new CallBackInfo());
        TJSDK.ShowIncentivized(new CallBackInfo());
        // With ads off, two calls in a row still leave no ProtectImage after 0.1 s.
        Assert.DoesNotContain("ProtectImage", Do("run 0.1", "show"));
    }

    [Fact]
    public void ViewStackKeepsHistoryAndGoesBack()
    {
        string Stack() => string.Join(",", MyCanvas.Main.Histroy.Select(i => i.Path)) + ";" + MyCanvas.Main.Views.Count;
        Do("press Mode1", "run 1", "press Pause", "run 0.6");
        // The pause view goes on top of the history and is open beside the game view, so Views
        // counts 2.
        Assert.Equal("View/GamePauseView,View/GameView,View/MainMenuView;2", Stack());
        Do("press GoOn", "run 1");
        Assert.Equal("View/GameView,View/MainMenuView;1", Stack());
        MyCanvas.Main.CurrentView.ReturnLastView();
        Do("run 0.1");
        Assert.Equal("View/MainMenuView;1", Stack());
        Do("press Shop", "run 1", "press ReturnLastView", "run 1");
        // Opening the shop and going back restores the history to the main menu alone.
        Assert.Equal("View/MainMenuView;1", Stack());
        Assert.IsType<MainMenuView>(MyCanvas.Main.CurrentView);
    }
}
