/*
 * Drives the paddle mode through scripted input and checks the shown scene, the GameControl fields
 * and the active balls. Every test first opens mode 1 through Open and then plays it by presses,
 * drags, hits and time. The tests cover the first box, board drag, box breaking and growth,
 * power-ups and their timers, the ad ball, revive and loss, pause, and two-finger touches. Static
 * settings such as AdBallType must be set before Open so the opened game sees them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the paddle mode.</summary>
public class PaddleTests : Play
{
    static GameControl Game => GameControl.Instance;

    /// <summary>
    /// Presses the mode button and runs one second, so every test starts from the same opened game
    /// with its first box and one ball.
    /// </summary>
    static void Open() => Do("press Mode1", "run 1");

    /// <summary>The boxes in the scene, burst ones included.</summary>
    static Box[] Boxes() => Enumerable.Range(0, Game.sceneContent.childCount).Select(i => Game.sceneContent.GetChild(i).GetComponent<Box>()).Where(b => b != null).ToArray();

    [Fact]
    public void J16_ModeOneOpensWithFirstBoxAndOneBall()
    {
        Open();
        string shown = Show;
        Assert.Contains("view: GameView", shown);
        Assert.Contains("piece box at (0.00, 2.80, 0.00) hp=1", shown);
        Assert.Contains("passCountText:", shown);
        Assert.DoesNotContain("adBallImage", shown);
        Assert.Single(Player.Active<Ball>());
        Assert.Equal(1, Game.ballCount);
    }

    [Fact]
    public void J17_BoardFollowsDragClampedToEdges()
    {
        Open();
        // The board moves by the drag delta, not to the finger: 140 px right gives 1.54, about
        // 0.011 units per pixel.
        Do("down 360 300", "move 500 300", "run 0.1");
        Assert.Equal(1.54f, Board.Instance.transform.position.x, 2);
        // A further 400 px would pass the edge, so the position is clamped at 3.6.
        Do("move 900 300", "run 0.1");
        Assert.Equal(3.6f, Board.Instance.transform.position.x, 2);
        // Only the new 300 px delta (about 3.3) is applied from the clamped 3.6, giving 0.3, so
        // the overshoot past the edge is not remembered.
        Do("move 600 300", "run 0.1");
        Assert.Equal(0.3f, Board.Instance.transform.position.x, 2);
        // Releasing the finger leaves the board where it is.
        Do("up 600 300", "run 0.1");
        Assert.Equal(0.3f, Board.Instance.transform.position.x, 2);
    }

    [Fact]
    public void J18_BrokenBoxBringsBiggerBoxZoomsOutAndDropsPowerUp()
    {
        Open();
        Box first = Game.lastBox;
        Do("hit BallNormal box", "run 1");
        // The burst first box stays in the scene, deactivated, next to the new one, so there are 2
        // boxes.
        Assert.Equal(2, Boxes().Length);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(15, Game.lastBox.hp);
        Assert.Equal(Vector3.one * 2, Game.lastBox.transform.localScale);
        // The new box is twice the size, and the scene content is scaled to 0.5 to keep it in
        // view.
        Assert.Equal(Vector3.one * 0.5f, Game.sceneContent.localScale);
        Assert.Contains("passCountText: 1", Show);
        // The break drops a power-up ball, which is why ballCount is 2.
        Assert.Contains(Player.Active<Ball>(), b => b.ballType != Ball.BallType.Normal);
        Assert.Equal(2, Game.ballCount);
        Do("hit BallNormal box", "run 0.1");
        Assert.Equal(14, Game.lastBox.hp);
        Game.AddBall(Vector3.zero, Ball.BallType.Missile, true);
        // A missile ball caught at the board fires bullets, and a bullet hit takes one hp: 14 to
        // 13.
        Do("hit BallMissile top", "run 0.5", "hit bullet box");
        Assert.Equal(13, Game.lastBox.hp);
        for (int breaks = 2; breaks <= 6; breaks++)
        {
            Game.lastBox.SetHP(1);
            Do("hit bullet box", "run 1");
            // Each break makes a box of 15 times the break count: 30, 45, 60, 75, then 90.
            Assert.Equal(15 * breaks, Game.lastBox.hp);
        }
        Assert.Equal(6, Boxes().Length);
        // Seven boxes were made but only 6 remain, and the first has been destroyed. The == null
        // test relies on Unity reporting destroyed objects as null.
        Assert.True(first == null);
    }

    [Theory]
    [InlineData(Ball.BallType.Missile, "piece bullet")]
    [InlineData(Ball.BallType.BottomWall, "piece bottomWall")]
    [InlineData(Ball.BallType.FloatBoard, "piece FloatBoard at (-2.40, -3.60, 0.00)")]
    [InlineData(Ball.BallType.SlowZone, "piece slowZone")]
    [InlineData(Ball.BallType.Enlarge, "piece top at (0.00, -4.35, 0.00)")]
    [InlineData(Ball.BallType.Power, "/burning")]
    public void J19_CaughtPowerUpTakesEffectWithSkillTag(Ball.BallType type, string effect)
    {
        Open();
        Game.AddBall(Vector3.zero, type, true);
        // The power-up ball is caught at the top of the board, together with the normal ball. The
        // power-up is used up, so only one ball is counted afterwards.
        Do("hit Ball" + type + " top", "hit BallNormal top", "run 1");
        Assert.Contains(effect, Show);
        Assert.Contains("SkillTag/tagText: " + type, Show);
        Assert.Equal(1, Game.ballCount);
    }

    [Fact]
    public void J19_SlowZoneAndPowerLastTenSeconds()
    {
        Open();
        Game.AddBall(Vector3.zero, Ball.BallType.SlowZone, true);
        Game.AddBall(Vector3.zero, Ball.BallType.Power, true);
        Do("hit BallSlowZone top", "hit BallPower top", "hit BallNormal top", "enter BallNormal slowZone", "run 1");
        Ball ball = Player.Active<Ball>().Single();
        // Inside the slow zone the ball moves at 2.4, which is 0.4 of the normal speed of 6.
        Assert.Equal(2.4f, ball.rb2D.velocity.magnitude, 1);
        Assert.True(ball.isPower);
        // After 10.5 more seconds both effects have ended, the zone and tag are gone and the speed
        // is back to 6.
        Do("run 10.5");
        Assert.DoesNotContain("slowZone", Show);
        Assert.DoesNotContain("SkillTag", Show);
        Assert.Equal(6f, ball.rb2D.velocity.magnitude, 1);
        Assert.False(ball.isPower);
    }

    [Fact]
    public void J20_AdBallAppliedOnceAndIconHidden()
    {
        GameControl.AdBallType = Ball.BallType.Power;
        Open();
        Assert.Contains("/adBallImage sprite 0_0004_图层-6", Show);
        Do("press AdBallClick", "run 1");
        Assert.Contains("SkillTag/tagText: Power", Show);
        Assert.DoesNotContain("adBallImage", Show);
        Do("press AdBallClick");
        // Power time runs from 10 and one second has passed, so it shows 9. The second press did
        // not restart it, because the ad ball is applied only once.
        Assert.Equal(9f, Game.powerTime, 1);
    }

    [Theory]
    [InlineData("Yes", "GameView")]
    [InlineData("No", "GameSettlementView")]
    public void J21_FirstLossOffersRevive(string answer, string view)
    {
        Open();
        // The first ball lost offers a revive instead of ending the game.
        Do("enter BallNormal outTrigger", "run 0.1");
        Assert.Contains("view: GameReliveView", Show);
        Do("press " + answer, "run 1");
        Assert.Contains("view: " + view, Show);
        if (answer == "No") return;
        // Reviving restarts play with five balls, and losing all of them ends the game with no
        // second offer.
        Assert.Equal(5, Player.Active<Ball>().Count);
        for (int i = 0; i < 5; i++) Do("enter BallNormal#" + i + " outTrigger");
        Do("run 1");
        Assert.Contains("view: GameSettlementView", Show);
    }

    [Fact]
    public void J21_LossEndsGameWithScoreCountingUp()
    {
        Open();
        Do("hit BallNormal box", "run 1");
        foreach (Ball b in Player.Active<Ball>()) Game.RemoveBall(b);
        // The extra 1.5 s lets the settlement score finish counting up to its final value.
        Do("run 1.5");
        Assert.Contains("view: GameSettlementView", Show);
        Assert.Contains("GameSettlementView/scoreText: 1", Show);
        Assert.Contains("GameSettlementView/maxScoreText: 1", Show);
        // One broken box scores 1, and the best score is saved to GameData.
        Assert.Equal(1, GameData.MaxScore);
        Do("press Home", "run 0.1");
        Assert.Contains("view: MainMenuView", Show);
    }

    [Fact]
    public void J22_PauseStopsTimeAndItsSwitchesWork()
    {
        Open();
        Do("press Pause", "run 0.6");
        Assert.Contains("view: GamePauseView  timeScale: 0", Show);
        Do("press Music", "press Sound");
        Assert.Contains("/musicClose", Show);
        Assert.Contains("/soundClose", Show);
        // Both switches were turned off by the presses.
        Assert.False(SoundManager.MusicState || SoundManager.SoundState);
        Do("press GoOn", "run 1");
        Assert.Contains("view: GameView  timeScale: 1", Show);
        Do("press Pause", "run 0.6", "press Home", "run 1");
        // Going Home from the paused game restores timeScale to 1.
        Assert.Contains("view: MainMenuView  timeScale: 1", Show);
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, 6)]
    [InlineData(RuntimePlatform.Android, 1)]
    public void J23_TwoTouchesAddBallEachFrameOnIPhone(RuntimePlatform platform, int balls)
    {
        Open();
        Application.platform = platform;
        // On iPhone two touches add a ball every frame, so 0.1 s gives 6 balls. On Android no ball
        // is added.
        Do("touches 2", "run 0.1", "touches 1", "run 0.1");
        Assert.Equal(balls, Game.ballCount);
    }
}
