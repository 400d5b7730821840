/*
 * Each test drives the game through the Play base and then checks the results. The test feeds Do
 * commands such as presses, runs of game time, keys, sent messages, pause and resume. It then
 * asserts on the Show text, on static game state such as GameData, and on lines in Debug.Logs.
 * Those log lines are the only trace the stubbed SDK bridges leave, so most SDK checks are string
 * searches with Logged. ChineseTests passes Android and Chinese to the base constructor, so its
 * labels resolve in that language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the start, the menu, the shop and the SDK bridges.</summary>
public class MenuTests : Play
{
    [Fact]
    public void J1_StartOpensMenuAndInitialisesEverySdk()
    {
        // Right after start, the menu shows zero coins, zero best round and the sound icon. Each
        // SDK's init call must appear in the log, and the init name is the assertion message so a
        // failure says which one.
        Assert.Contains("view: MainMenuView", Show);
        Assert.Contains("MainMenuView/Coin: 0", Show);
        Assert.Contains("MainMenuView/bestRound: 0", Show);
        Assert.Contains("/soundImage", Show);
        foreach (string init in new[] { "Umeng.Analytics.StartWithAppKeyAndChannelId", "Vungle.init", "FB.Init", "TJFacebookAD.Init",
                                        "TJGooglePlay.Init", "TJHomeWatcherReceiver.Init", "TJAppsFlyer.Init", "TJBatmobi.Init", "TJBusinessReceiver.Init" })
            Assert.True(Logged(init), init);
    }

    [Fact]
    public void J2_SoundSwitchFlipsIconAndEscapeQuits()
    {
        // The first press turns sound off and hides the icon, and the second press shows it again.
        // Escape then reaches Application.Quit, which sets quitRequested.
        Do("press Sound");
        Assert.False(SoundManager.SoundState);
        Assert.DoesNotContain("/soundImage", Show);
        Do("press Sound");
        Assert.Contains("/soundImage", Show);
        Do("key Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J3_AdRewardGivesCoinsAtOnceAndStoresToday()
    {
        // Starting from 0 coins, the rewarded ad pays 20 at once, with no ad callback sent, and
        // stamps today's date as the daily reward date.
        Do("press ADReward");
        Assert.True(Logged("Vungle.playAd incentivized=True"));
        Assert.Equal(20, GameData.Coin);
        Assert.Contains("MainMenuView/Coin: 20", Show);
        Assert.Equal(DateTime.Now.Date, GameData.DailyRewardDate);
    }

    [Fact]
    public void J4_ConfirmedAdGrantsBallForModeOneAndCancelKeepsNone()
    {
        // Ad2Ball 1 answered No leaves the ad ball Normal. Ad2Ball 0 answered Yes grants SlowZone,
        // and mode one then shows that ball's sprite. The short runs let each dialog open before
        // it is answered.
        Do("press Ad2Ball 1", "run 0.1", "press No", "run 0.1");
        Assert.Equal(Ball.BallType.Normal, GameControl.AdBallType);
        Do("press Ad2Ball 0", "run 0.1", "press Yes", "run 0.1");
        Assert.Equal(Ball.BallType.SlowZone, GameControl.AdBallType);
        Do("press Mode1", "run 1");
        Assert.Contains("/adBallImage sprite 0_0000_图层-2", Show);
    }

    [Fact]
    public void J5_ShopBuysSelectsAndThemesModeTwoBalls()
    {
        // With 50 coins, theme1 costs 20 and leaves 30. A second click on the now-owned theme
        // selects it instead of buying, so SelectTheme becomes 2 for item index 1. Pressing Shop
        // twice leaves a history of two entries. A coin text scale other than one shows its tween
        // is still running.
        GameData.Coin = 50;
        Do("press Shop", "press Shop", "run 1");
        Assert.Equal(2, MyCanvas.Main.Histroy.Count);
        Assert.Contains("theme1/priceText: 20", Show);
        Assert.DoesNotContain("theme0/priceText", Show);
        Do("press theme1.OnClick", "run 0.1");
        Assert.Equal(30, GameData.Coin);
        Assert.Contains("ShopView/coinText: 30", Show);
        Assert.NotEqual(Vector3.one, View<ShopView>.Current.coinText.transform.localScale);
        Assert.DoesNotContain("theme1/priceText", Show);
        Do("press theme1.OnClick");
        Assert.Equal(2, GameData.SelectTheme);
        Assert.True(View<ShopView>.Current.themeItems[1].selectedGO.activeSelf);
        Assert.False(View<ShopView>.Current.themeItems[0].selectedGO.activeSelf);
        Do("press ReturnLastView", "run 1", "press StartGame", "run 1");
        Assert.Equal("BBT_Qiu2", Ball2.Instance.ballImage.overrideSprite.name);
    }

    [Fact]
    public void ShopRefusesThemeShortOfCoins()
    {
        // The 179 coins are one short of theme9's 180, so the coins, the owned themes and the
        // price label all stay as they were.
        GameData.Coin = 179;
        Do("press Shop", "run 1", "press theme9.OnClick", "run 0.1");
        Assert.Equal(179, GameData.Coin);
        Assert.Equal(1, GameData.ThemeList);
        Assert.Contains("theme9/priceText: 180", Show);
    }

    [Fact]
    public void J6_J7_LeaderboardAndShareReachTheirBridges()
    {
        // Leaderboard and share reach their bridges before any game is played. Finishing a game
        // submits score 0, and clearing the log proves the second presses log again.
        Do("press GameCenter", "press Share");
        Assert.True(Logged("TJGooglePlay.ShowLeaderboards(YOUR_LEADERBOARD_ID)"));
        Assert.True(Logged("FB.ShareLink  | WOW! I just get unbelievable combos"));
        ToSettlement2();
        Assert.True(Logged("TJGooglePlay.SubmitScore(YOUR_LEADERBOARD_ID, 0)"));
        Debug.Logs.Clear();
        Do("press GameCenter", "press Share");
        Assert.True(Logged("ShowLeaderboards") && Logged("FB.ShareLink"));
    }

    [Fact]
    public void J24_AdCallbacksRunUnderTheirKeyAndClearOnTheLastEvent()
    {
        // Each callback is keyed by its own label. The key is read from the last log line, between
        // the parentheses of the ShowInterstitial call.
        var ran = new List<string>();
        var cbi = new CallBackInfo();
        foreach (string r in new[] { "展示", "关闭", "开始展示", "没有广告" }) cbi.Add(r, () => ran.Add(r));
        TJSDK.ShowInterstitial(cbi);
        string key = Debug.Logs.Last().Split('(', ')')[1];
        // The first OnDisplayed runs its callback, StartShow runs its own, and OnDismissed runs
        // its own and clears the set. The later OnDisplayed and NoAD therefore run nothing,
        // leaving exactly three entries.
        foreach (string e in new[] { "OnDisplayed", "StartShow", "OnDismissed", "OnDisplayed", "NoAD" })
            Do("send SDK TJFacebookAD_OnADCallBack Interstitial|" + e + "|" + key);
        Assert.Equal(new[] { "展示", "开始展示", "关闭" }, ran);
        // Both a banner error without a key and an interstitial error with a key log their error
        // text.
        Do("send SDK TJFacebookAD_OnADCallBack Banner|OnError|no fill", "send SDK TJFacebookAD_OnADCallBack Interstitial|OnError|" + key + "|timeout");
        Assert.True(Logged("error = no fill") && Logged("error = timeout"));
    }

    [Fact]
    public void J25_HomeKeyShowsInterstitialOnResume()
    {
        // A plain pause and resume shows no interstitial. Only after the home-key message does
        // pause unregister the receiver, and resume re-register it and show one interstitial. The
        // next pause and resume shows none, so the flag is spent.
        Do("pause", "resume");
        Assert.False(Logged("ShowInterstitial"));
        Do("send SDK TJHomeWatcherReceiver_OnReceive Homekey", "pause");
        Assert.True(Logged("TJHomeWatcherReceiver.UnregisterHomeKeyReceiver()"));
        Do("resume");
        Assert.True(Logged("TJHomeWatcherReceiver.RegisterHomeKeyReceiver()"));
        Assert.True(Logged("TJFacebookAD.ShowInterstitial("));
        Debug.Logs.Clear();
        Do("pause", "resume");
        Assert.False(Logged("ShowInterstitial"));
    }

    [Fact]
    public void J26_PaySampleCallsPayAndHandlesUnpaid()
    {
        // The typed SKU is paid as one purchase item, and the unpaid response is handled as
        // cancelled.
        Do("add pay", "type SKU1", "gui Call Pay");
        Assert.True(Logged("FB.Canvas.Pay SKU1 purchaseitem x1"));
        Assert.True(Logged("Cancelled Response: unpaid"));
    }

    [Fact]
    public void J27_UmengEventsAndLifecycleReachAnalytics()
    {
        // Each call name is also the assertion message, so a failure names the missing analytics
        // call.
        Do("add umeng", "run 0.1", "gui StartLevel", "gui FinishLevel", "pause", "resume", "key Escape");
        foreach (string call in new[] { "StartWithAppKeyAndChannelId app key App Store", "SetLogEnabled True", "GA.StartLevel your level name",
                                        "GA.FinishLevel your level name", "onPause", "onResume", "onKillProcess" })
            Assert.True(Logged(call), call);
    }

    [Fact]
    public void J28_TestComponentFollowsGradient()
    {
        // Colours are compared as strings, so values that print alike count as equal. After 1 s
        // the colour matches GradientColor(-0.2, 0, 0.5), and another second must change it.
        Do("add test", "run 1");
        var image = GameObject.Find("test").GetComponent<UnityEngine.UI.Image>();
        Color first = image.color;
        Assert.Equal(GameData.GradientColor(-0.2f, 0, 0.5f).ToString(), first.ToString());
        Do("run 1");
        Assert.NotEqual(first.ToString(), image.color.ToString());
    }

    [Fact]
    public void J30_MonsterFramesAlternate()
    {
        // Whichever frame shows now, 0.1 s later the other frame shows, and 0.1 s after that the
        // first returns.
        string frame = Show.Contains("monster sprite 1") ? "1" : "2";
        Do("run 0.1");
        Assert.Contains("/monster sprite " + (frame == "1" ? "2" : "1"), Show);
        Do("run 0.1");
        Assert.Contains("/monster sprite " + frame, Show);
    }
}

public class ChineseTests : Play
{
    public ChineseTests() : base(RuntimePlatform.Android, SystemLanguage.Chinese) { }

    [Fact]
    public void J29_LabelsAndRoundShowTheLanguage()
    {
        // Labels and the round counter come out in Chinese. A key without a translation, such as
        // GOOD!, returns itself, and after the switch to French the round format also returns its
        // key unchanged.
        Assert.Contains("tapText: 点击开始", Show);
        Assert.Contains("rewardText: 免费领取20金币", Show);
        Do("press StartGame", "run 1");
        Assert.Contains("passCountText: 第1回合", Show);
        Assert.Equal("GOOD!", LanguageManager.Get("GOOD!"));
        Application.systemLanguage = SystemLanguage.French;
        Assert.Equal("Round {0}", LanguageManager.Get("Round {0}"));
    }
}
