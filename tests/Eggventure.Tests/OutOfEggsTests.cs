using UnityEngine;
using Xunit;

// Out of eggs: 3 extra eggs for revivalCost coins, once per level; the store when the coins are short; the video
// button gets no ad (the ad stand-in never fills).
public class OutOfEggsTests : TestBase
{
    /// <summary>
    /// The count basicSettings keeps, which the "N left" label shows.
    /// </summary>
    static int ShotsRemain() => GameObject.Find("GameManager").GetComponent<basicSettings>().shotsRemain;

    [Fact]
    public void ExtraEggsForCoinsOncePerLevel()
    {
        EnterAndMissEveryEgg(30, 4);
        Assert.NotNull(GameObject.Find("OutOfEggPopup"));
        Assert.Equal("for 10", SavedGame.TextOf("revivalCostText"));
        Assert.Equal("30", SavedGame.TextOf("CurrencyText"));

        Do("click buyEggsButton");
        Do("wait 3");
        Assert.Null(GameObject.Find("OutOfEggPopup"));
        // 30 coins less a revivalCost of 10 leaves 20.
        Assert.Equal(20, PlayerPrefs.GetInt("PlayerCurrency"));
        // Buying puts 3 eggs into an empty count.
        Assert.Equal(3, ShotsRemain());
        Assert.Equal("3 left", SavedGame.TextOf("shotsRemainText"));

        FireAway(3);                    // out again: no second offer, the fail popup
        Assert.Null(GameObject.Find("OutOfEggPopup"));
        Assert.NotNull(GameObject.Find("FailPopup"));
        // The fail popup takes no coins.
        Assert.Equal(20, PlayerPrefs.GetInt("PlayerCurrency"));
        NoScriptErrors();
    }

    [Fact]
    public void TooFewCoinsOpensTheStoreAndTheVideoGivesNothing()
    {
        EnterAndMissEveryEgg(5, 4);

        // The video button gives no eggs and leaves the offer open for another choice.
        Do("click freeEggButton");
        Do("wait 1");
        Assert.Equal(0, ShotsRemain());
        Assert.NotNull(GameObject.Find("OutOfEggPopup"));

        Do("click buyEggsButton");
        Do("wait 1");
        Assert.Null(GameObject.Find("OutOfEggPopup"));
        // 5 coins are short of 10, so buying opens the store in place of the offer.
        Assert.NotNull(GameObject.Find("StoreContainer"));
        Assert.Equal("5", SavedGame.TextOf("storeCoinText"));
        Do("click StoreClose");
        Do("wait 1");
        Assert.Null(GameObject.Find("StoreContainer"));
        // Closing the store goes back to the offer, still with 0 eggs and the 5 coins untouched.
        Assert.NotNull(GameObject.Find("OutOfEggPopup"));
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(0, ShotsRemain());
        NoScriptErrors();
    }
}
