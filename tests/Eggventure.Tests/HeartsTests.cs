using System;
using UnityEngine;
using Xunit;

// M4: hearts come back over time (TimerManager with playerManager on "Managers").
public class HeartsTests : TestBase
{
    static TimerManager Managers()
    {
        TimerManager timer = null;
        EngineHost.Build(() =>
        {
            var managers = new GameObject("Managers");
            managers.AddComponent<playerManager>();
            timer = managers.AddComponent<TimerManager>();
        });
        return timer;
    }

    [Fact]
    public void HeartsRegenerateOnePerPeriodUpToTheMaximumWhileCountingDown()
    {
        PlayerPrefs.SetInt("PlayerLives", 1);
        PlayerPrefs.SetString("heartRegenTargetDateTime", DateTime.Now.AddMinutes(-TimerManager.heartRegenRate - 1).ToString());
        var timer = Managers();

        EngineHost.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerLives"));

        timer.enableTimeCountdown = true;
        EngineHost.Run(0.1f);
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerLives"));
        var next = DateTime.Parse(PlayerPrefs.GetString("heartRegenTargetDateTime"));
        Assert.InRange((next - DateTime.Now).TotalMinutes, 0, TimerManager.heartRegenRate);

        PlayerPrefs.SetString("heartRegenTargetDateTime", DateTime.Now.AddMinutes(-10 * TimerManager.heartRegenRate).ToString());
        EngineHost.Run(0.1f);
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        Assert.False(PlayerPrefs.HasKey("heartRegenTargetDateTime"));
    }
}
