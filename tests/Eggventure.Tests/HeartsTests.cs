/*
 * Checks heart regeneration by setting the saved regeneration target in the past before or while
 * 02_Map runs. It also checks the refill popup's coin price and its fallback to the store.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SavedGame;

// Hearts come back over time (TimerManager, which the map switches on); the refill popup on 02_Map.
public class HeartsTests : TestBase
{
    [Fact]
    public void HeartsRegenerateOnePerPeriodUpToTheMaximumWhileCountingDown()
    {
        ReturningPlayer(3, 0, 1);
        // One period plus a minute overdue brings 1 heart to 3. One heart comes for the expired
        // target and one for the full period since, and the new target is less than a period
        // ahead.
        PlayerPrefs.SetString("heartRegenTargetDateTime", DateTime.Now.AddMinutes(-TimerManager.heartRegenRate - 1).ToString());
        StartIn("02_Map");
        Do("wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerLives"));
        Assert.Equal(1f, GameObject.Find("heart3").GetComponent<Image>().color.a);
        var next = DateTime.Parse(PlayerPrefs.GetString("heartRegenTargetDateTime"));
        Assert.InRange((next - DateTime.Now).TotalMinutes, 0, TimerManager.heartRegenRate);

        // Ten periods overdue is more than the room left, so lives stop at 5. The target key is
        // deleted, since nothing is left to count down.
        PlayerPrefs.SetString("heartRegenTargetDateTime", DateTime.Now.AddMinutes(-10 * TimerManager.heartRegenRate).ToString());
        Do("wait 0.1");
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        Assert.False(PlayerPrefs.HasKey("heartRegenTargetDateTime"));
        NoScriptErrors();
    }

    [Fact]
    public void RefillAllCostsEighteenCoinsAndWhenShortTheStoreOpens()
    {
        ReturningPlayer(2, 20, 0);
        StartIn("02_Map");
        Do("wait 1");

        Do("click HeartsBtn");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("C_RefillHeart"));

        Do("click RefillAll");
        Assert.Null(GameObject.Find("C_RefillHeart"));
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        // 20 coins minus the 18 refill price leaves 2.
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(1f, GameObject.Find("heart5").GetComponent<Image>().color.a);
        Assert.Equal("2", TextOf("currencyText"));

        Do("click HeartsBtn");
        // With 2 coins the refill cannot be paid, so the store opens and the coins stay at 2.
        Do("click RefillAll");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("StoreCanvas"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCurrency"));
        NoScriptErrors();
    }
}
