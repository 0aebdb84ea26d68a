using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Failing a level: the fail popup shows the hearts left with the lost one flashing, Retry starts the level again;
// with no hearts left the out-of-hearts popup refills them for retryCost coins, or opens the store when coins are short.
public class FailTests : TestBase
{
    /// <summary>Out of eggs on level 1 (hard), then "no thanks" on the extra-eggs offer.</summary>
    static void Fail(int coins, int lives)
    {
        // The hearts passed in are the ones the popup shows as left; the heart after them is the
        // one that flashes.
        EnterAndMissEveryEgg(coins, lives);
        Do("click outOfEggGiveUpButton");
    }

    [Fact]
    public void FailPopupFlashesTheLostHeartAndRetryRestartsTheLevel()
    {
        Fail(30, 4);
        var popup = GameObject.Find("FailPopup");
        Assert.NotNull(popup);
        Assert.Equal("Failed", SavedGame.TextOf("failedTitle"));
        for (int i = 1; i <= 4; i++) Assert.True(popup.transform.Find("Canvas/heart" + i).gameObject.activeSelf);
        var lost = popup.transform.Find("Canvas/heart5").gameObject;
        var seen = new List<bool>();
        // Sampled twenty times over two seconds: the lost heart must show at least once and be
        // hidden at the end.
        for (int i = 0; i < 20; i++) { Do("wait 0.1"); seen.Add(lost.activeSelf); }
        Assert.Contains(true, seen);
        Assert.False(lost.activeSelf);

        Do("click Bttn-yellow");
        Do("wait 1");
        Assert.Equal("03_Level", Do("scene"));
        Assert.Null(GameObject.Find("FailPopup"));
        Assert.NotNull(GameObject.Find("ObjectivePopup"));
        // Level 1 hard starts with 3 shots, so a full count shows the level really started again.
        Assert.Equal(3, GameObject.Find("GameManager").GetComponent<basicSettings>().shotsRemain);
        // Retry takes no further heart: still 4.
        Assert.Equal(4, PlayerPrefs.GetInt("PlayerLives"));
        NoScriptErrors();
    }

    [Fact]
    public void WithNoHeartsLeftTheRefillCostsCoinsOrOpensTheStore()
    {
        Fail(5, 0);
        // With no hearts the out-of-hearts popup takes the fail popup's place.
        Assert.Null(GameObject.Find("FailPopup"));
        Assert.Equal("for 18", SavedGame.TextOf("retryCostText"));
        Do("click refillAllHeartsButton");
        Do("wait 1");
        Assert.Null(GameObject.Find("OutOfHeartPopup"));
        // 5 coins is short of the 18 a refill costs, so the store opens and nothing is charged.
        Assert.NotNull(GameObject.Find("StoreContainer"));
        Do("click StoreClose");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("OutOfHeartPopup"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerLives"));
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerCurrency"));

        Fail(30, 0);
        Do("click refillAllHeartsButton");
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        // 30 - 18 = 12 coins, and the hearts fill to the maximum of 5.
        Assert.Equal(12, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Null(GameObject.Find("OutOfHeartPopup"));
        // Once refilled, the fail popup returns so Retry can be used.
        Assert.NotNull(GameObject.Find("FailPopup"));
        Do("click Bttn-yellow");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("ObjectivePopup"));
        NoScriptErrors();
    }
}
