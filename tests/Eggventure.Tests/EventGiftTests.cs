/*
 * Opens one event basket on 02_Map from a returning player's save and checks every reward at once,
 * then follows the out-of-boxes path into the store.
 */
using UnityEngine;
using Xunit;
using static SavedGame;

// Event gift baskets, each holding a heart, 10 coins and an egg skin.
public class EventGiftTests : TestBase
{
    [Fact]
    public void EachBasketGivesAHeartTenCoinsAndASkinAndNoneLeftOffersTheStore()
    {
        ReturningPlayer(3, 0, 3);
        PlayerPrefs.SetInt("EventGiftBoxes", 1);
        StartIn("02_Map");
        Do("wait 1");
        Do("click EventGiftBtn");
        Do("wait 1");
        // Do returns a status string: the echo shows the click reached the button, and a failed
        // click returns the message checked further down.
        Assert.Equal("> clicked EventOpen", Do("click EventOpen"));
        // Read as (boxes, lives, coins, skins): 1 box goes to 0, 3 lives to 4, 0 coins to 10 and 1
        // skin to 2.
        Assert.Equal((0, 4, 10, 2), (PlayerPrefs.GetInt("EventGiftBoxes"), PlayerPrefs.GetInt("PlayerLives"), PlayerPrefs.GetInt("PlayerCurrency"), Skins().Count));
        Do("wait 10");
        Assert.StartsWith("I am ", TextUnder("EventSpeech", "Text"));
        Assert.Equal("10", TextOf("currencyText"));

        Do("click EventSelect");
        Assert.Equal("You are out of boxes", TextOf("EventOutOfBoxes"));
        Assert.Equal("no button named 'EventOpen' on screen", Do("click EventOpen"));
        Do("click EventWantMore");
        Do("wait 1");
        Assert.True(GameObject.Find("StoreContainer") != null);
        NoScriptErrors();
    }
}
