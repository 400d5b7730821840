/*
 * Plays the aim-and-shoot mode through scripted input and checks the shown scene, the GameControl2
 * state and the saved GameData. The tests start the mode, then aim, shoot and land balls, hit
 * boxes and props, and bring the game to its settlement screen. They cover scoring and combo, new
 * rows and the launch point, flash speed, pause, and game over with revive and the settlement
 * buttons. The static Combo and the GameData bests carry between games, so the tests check how
 * Replay and game over reset or save them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the aim-and-shoot mode.</summary>
public class ShootingTests : Play
{
    static GameControl2 Game => GameControl2.Instance;

    [Fact]
    public void J8_ModeTwoOpensWithFirstRowAndOneBall()
    {
        Do("press Mode2", "run 1");
        string shown = Show;
        Assert.Contains("view: GameView2", shown);
        foreach (string label in new[] { "passCountText: Round 1", "scoreText: 0", "coinText: 0", "bestScoreText: 0", "ballNumText: x1", "piece Box2 ", "piece PropBall " })
            Assert.Contains(label, shown);
        Assert.Single(Player.Active<Ball2>());
        // Opening the mode counts one game played.
        Assert.Equal(1, GameData.GameCount);
    }

    [Fact]
    public void J9_AimShowsSizedPointerThenVolleyLaunchesBallByBall()
    {
        Do("press StartGame", "run 1", "down 360 400", "move 300 200");
        // Dragging from (360, 400) to (300, 200) stretches the pointer by 1.22 and shows the guide
        // line.
        Assert.Contains("/shotPointer scale (1.00, 1.22, 1.00)", Show);
        Assert.Contains("/guide", Show);
        Game.AddBall(new Vector3(0, -385));
        Do("up 300 200");
        Assert.Equal("x1", Game.ballNumText.text);
        var balls = Player.Active<Ball2>();
        // The release launches only the first ball, the second waits, and 0.2 s later it is
        // launched too.
        Assert.True(balls[0].rb2D.velocity.y > 0 && balls[1].rb2D.velocity == Vector2.zero);
        Do("run 0.2");
        Assert.True(balls[1].rb2D.velocity.y > 0);
        Assert.DoesNotContain("/guide", Show);
        Assert.DoesNotContain("shotPointer", Show);
    }

    [Fact]
    public void J10_HitsWearBoxDownScoreComboPraiseAndBurst()
    {
        Do("press StartGame", "run 1");
        Game.boxes[0].SetHP(5);
        Shoot();
        Do("hit Ball2 Box2", "hit Ball2 Box2", "hit Ball2 Box2", "run 0.1");
        // Three hits take 5 hp to 2, score 3 and reach the three-combo GOOD!.
        Assert.Equal(2, Game.boxes[0].hp);
        Assert.Contains("scoreText: 3", Show);
        Assert.Contains("tagText: GOOD!", Show);
        Assert.Contains("tagText: 3 Combo", Show);
        int boxes = Game.boxes.Count;
        Do("hit Ball2 Box2", "hit Ball2 Box2", "hit Ball2 Box2", "run 0.1");
        Assert.Equal(boxes - 1, Game.boxes.Count);
        Assert.Contains("/Box2Boom", Show);
        // The box bursts after its last two hp are gone, so the score equals the 5 hp removed, not
        // the six hits.
        Assert.Equal(5, Game.score);
    }

    [Fact]
    public void J11_PropsGiveTempBallThenMoreBallsAndCoin()
    {
        Do("press StartGame", "run 1");
        Game.AddProp(0, Prop.PropType.Coin);
        Shoot();
        Do("enter Ball2 PropBall", "enter Ball2 PropCoin", "run 0.1");
        Assert.Equal(1, GameData.Coin);
        Assert.DoesNotContain("piece Prop", Show);
        // The ball prop turns into a temporary ball, and the coin prop adds one coin. Both props
        // leave the board.
        Assert.Contains("piece TempBall", Show);
        Do("hit Ball2 bottom", "run 0.5");
        Assert.Single(Player.Active<Ball2>());
        Do("hit TempBall bottom", "run 0.5");
        Assert.Contains("AddBallTag/tagText: +1", Show);
        // The temporary ball only becomes a real ball, shown with "+1", once it lands.
        Assert.Equal(2, Player.Active<Ball2>().Count);
        Assert.Equal("x2", Game.ballNumText.text);
    }

    [Fact]
    public void J12_LandingAddsRowMovesBoxesDownAndSetsLaunchPoint()
    {
        Do("press StartGame", "run 1");
        float y = Game.boxes[0].transform.position.y;
        Shoot();
        Vector3 landing = Player.Active<Ball2>()[0].transform.localPosition;
        Do("hit Ball2 bottom", "run 1");
        Assert.Contains("passCountText: Round 2", Show);
        // After a landing the round goes up, every box moves down one unit and a new row at height
        // 2 appears.
        Assert.Equal(y - 1, Game.boxes[0].transform.position.y, 3);
        Assert.Contains(Game.boxes, b => b.height == 2);
        // The launcher moves to the x of the ball that landed.
        Assert.Equal(landing.x, Game.ufo.transform.localPosition.x, 3);
    }

    [Fact]
    public void J13_LongVolleyLetsFlashSpeedUpUntilBallsAreBack()
    {
        Do("press StartGame", "run 1");
        Shoot();
        Do("press game.FlashSpeed");
        // Pressing flash speed early has no effect.
        Assert.Equal(1, Time.timeScale);
        Do("run 13");
        Assert.Contains("/flashImage", Show);
        Assert.DoesNotContain("flashImage color", Show);
        Do("press game.FlashSpeed");
        // After 13 s of volley the flash button appears and sets timeScale to 5, and it falls back
        // to 1 when a ball lands.
        Assert.Equal(5, Time.timeScale);
        Do("hit Ball2 bottom");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void J14_PauseStopsTimeResumesAndGoesBackToTitle()
    {
        Do("press StartGame", "run 1", "press Pause", "run 0.1");
        Assert.Contains("view: GamePauseView2  timeScale: 0", Show);
        Do("press Resume", "run 0.1");
        Assert.Contains("view: GameView2  timeScale: 1", Show);
        Do("press Pause", "run 0.1", "press BackToTitle", "run 1");
        Assert.Contains("view: MainMenuView  timeScale: 1", Show);
        Do("press StartGame", "run 1");
        // The guide does not come back on a second start.
        Assert.DoesNotContain("/guide", Show);
    }

    [Fact]
    public void J15_GameOverSavesBestsAndCountdownEndsGame()
    {
        Do("press StartGame", "run 1");
        Shoot();
        Do("hit Ball2 Box2", "hit Ball2 Box2#1");
        ToSettlement2();
        Do("run 1.3");
        string shown = Show;
        foreach (string label in new[] { "currentRound: 7", "bestRound: 7", "currentCombo: 2", "bestCombo: 2", "currentScore: 2", "bestScore: 2" })
            Assert.Contains(label, shown);
        Assert.Equal(7, GameData.BBTMaxRound);
        Assert.Equal(2, GameData.BBTMaxCombo);
        Assert.NotEmpty(Game.boxes);
        Do("run 4");
        // The boxes remain during the four-second countdown, then they are cleared and the
        // settlement view opens with no revive.
        Assert.Empty(Game.boxes);
        Assert.Contains("view: GameSettlementView2", Show);
        Assert.DoesNotContain("/reviveGO", Show);
        Do("press Replay", "run 1");
        // Replay resets the static combo.
        Assert.Equal(0, GameControl2.Combo);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J15_ReviveByAdContinuesElseGameEnds(bool ad)
    {
        ToSettlement2();
        Do(ad ? "ads on" : "ads off", "press Revive", "run 1");
        Assert.Equal(ad, Game.enabled);
        Assert.Equal(ad ? "GameView2" : "GameSettlementView2", MyCanvas.Main.CurrentView.GetType().Name);
        // A shown ad revives with the boxes kept. Without it the game ends and the boxes are
        // cleared.
        Assert.Equal(ad, Game.boxes.Count > 0);
    }

    [Fact]
    public void J15_SettlementButtons()
    {
        ToSettlement2();
        Do("press AdReward");
        // The ad reward adds 20 coins on the settlement view.
        Assert.Contains("GameSettlementView2/coinText: 20", Show);
        Do("press Sound");
        Assert.DoesNotContain("/soundImage", Show);
        Do("press Shop", "run 1");
        Assert.Contains("view: ShopView", Show);
        Do("press ReturnLastView", "run 1");
        // Going back from the shop lands on the main menu, not on the settlement.
        Assert.Contains("view: MainMenuView", Show);
        ToSettlement2();
        Do("press Replay", "run 1");
        Assert.Contains("passCountText: Round 1", Show);
        Assert.Single(Player.Active<Ball2>());
        ToSettlement2();
        Do("press Home", "run 1");
        Assert.Contains("view: MainMenuView", Show);
        // Going Home asks for an interstitial ad.
        Assert.True(Logged("TJFacebookAD.ShowInterstitial("));
    }
}
