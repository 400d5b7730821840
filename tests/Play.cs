using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test boots the example host's scene at the main menu and plays through its commands.</summary>
public abstract class Play : IDisposable
{
    protected Play() : this(RuntimePlatform.Android) { }

    protected Play(RuntimePlatform platform, SystemLanguage language = SystemLanguage.English)
    {
        GameControl.AdBallType = Ball.BallType.Normal;
        Box.Booming = false;
        Scene.Load(platform, language, 1);
        Player.Run(0.1f);
    }

    /// <summary>Runs the commands; returns what the last one shows.</summary>
    protected static string Do(params string[] commands)
    {
        string shown = null;
        foreach (string c in commands) shown = Host.Do(c);
        return shown;
    }

    protected static string Show => Host.Do("show");

    protected static bool Logged(string text) => Debug.Logs.Any(l => l.Contains(text));

    protected static void Shoot() => Do("down 360 400", "move 300 200", "up 300 200", "run 0.3");

    /// <summary>Shoots and lands the single ball.</summary>
    protected static void Volley() { Shoot(); Do("hit Ball2 bottom", "run 1"); }

    /// <summary>Opens mode 2 from the menu and lands volleys until the oldest row is six rows old: settlement 2 opens.</summary>
    protected static void ToSettlement2()
    {
        if (MyCanvas.Main.CurrentView is MainMenuView) Do("press StartGame", "run 1");
        for (int i = 0; i < 12 && !(MyCanvas.Main.CurrentView is GameSettlementView2); i++) Volley();
    }

    public void Dispose() => Assert.Empty(Player.Exceptions);
}
