using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// M4: hearts come back over time (TimerManager with playerManager on "Managers"); the refill popup on 02_Map.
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

    [Fact]
    public void RefillAllCostsEighteenCoinsWhenShortTheStoreOpensAndTheAdGivesNothing()
    {
        PlayerPrefs.SetInt("newPlayerKey", 1);
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        PlayerPrefs.SetInt("MainLevelUnlocked", 2);
        PlayerPrefs.SetInt("PlayerLives", 0);
        PlayerPrefs.SetInt("PlayerCurrency", 20);
        StartIn("02_Map");
        Do("wait 1");

        Do("click HeartsBtn");
        Do("click FreeHeart");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("C_RefillHeart"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerLives"));

        Do("click RefillAll");
        Assert.Null(GameObject.Find("C_RefillHeart"));
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(1f, GameObject.Find("heart5").GetComponent<Image>().color.a);
        Assert.Equal("2", GameObject.Find("currencyText").GetComponent<Text>().text);

        Do("click HeartsBtn");
        Do("click RefillAll");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("StoreCanvas"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCurrency"));
        NoScriptErrors();
    }
}
