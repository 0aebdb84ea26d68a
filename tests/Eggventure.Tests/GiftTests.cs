/*
 * Exercises the map's gift popups. The free gift box keeps its availability and timer cycle in
 * PlayerPrefs, and the egg gift is paid with coins. The free gift's timer is made to have run out
 * by setting its saved target a minute in the past before the map starts.
 */
using System;
using UnityEngine;
using Xunit;
using static SavedGame;

// The free gift box on a timer, and the egg gift: a random skin for 50 coins.
public class GiftTests : TestBase
{
    [Fact]
    public void FreeGiftComesBackOnItsTimerDrawsOneGiftAndStartsTheNextCycle()
    {
        ReturningPlayer(3, 0, 3);
        PlayerPrefs.SetInt("FreeGiftAvailable", 0);
        PlayerPrefs.SetInt("FreeGiftTimeCycle", 1);
        PlayerPrefs.SetString("videoTargetDateTimeSaveKey", DateTime.Now.AddMinutes(-1).ToString());
        StartIn("02_Map");
        Do("wait 1");
        // Arriving after the timer has run out makes the gift available and moves the cycle index
        // from 1 to 2.
        Assert.Equal(1, PlayerPrefs.GetInt("FreeGiftAvailable"));
        Assert.Equal(2, PlayerPrefs.GetInt("FreeGiftTimeCycle"));   // 60 minutes (10, 30, 60, 120, 240)
        Assert.True(GameObject.Find("GiftBoxExclamation") != null);

        Do("click GiftBoxBtn");
        Do("wait 1");
        Assert.Equal("> clicked GiftOpen", Do("click GiftOpen"));
        Do("wait 3");
        Assert.Equal(0, PlayerPrefs.GetInt("FreeGiftAvailable"));
        Assert.Equal("+2 Coins", TextUnder("GiftSpeechBox", "speechText"));     // the draw that Random's seed 1 gives
        // Read as (coins, lives, skins): the 2 coins drawn, lives unchanged at 3 and only the
        // starting skin.
        Assert.Equal((2, 3, 1), (PlayerPrefs.GetInt("PlayerCurrency"), PlayerPrefs.GetInt("PlayerLives"), Skins().Count));

        // the next gift in an hour, on the map's button and in the popup
        Assert.InRange(TimeSpan.Parse(TextOf("GiftBoxTimer")).TotalMinutes, 59, 60);
        Assert.StartsWith("Next gift in 00:59:", TextOf("GiftTimerText"));
        Assert.NotNull(GameObject.Find("GiftExtraGift"));   // and an extra draw offered for a video
        NoScriptErrors();
    }

    [Fact]
    public void FreeGiftsAreCoinsAtTheConfiguredShare()
    {
        ReturningPlayer(3, 0, 3);
        StartIn("02_Map");
        Do("wait 1");
        int coins = 0;
        for (int i = 0; i < 60; i++)   // the gift is drawn as it is opened
        {
            // Setting the gift available each round lets the loop open 60 gifts without waiting
            // for the timer. A coin draw is counted when the currency rises.
            PlayerPrefs.SetInt("FreeGiftAvailable", 1);
            int before = PlayerPrefs.GetInt("PlayerCurrency");
            Do("click GiftBoxBtn");
            Do("click GiftOpen");
            if (PlayerPrefs.GetInt("PlayerCurrency") > before) coins++;
        }
        Assert.InRange(coins, 18, 24);   // 35 of the 101 draws (skin 11, coins 35, heart 55): about 21 of 60
        NoScriptErrors();
    }

    [Fact]
    public void EggGiftBuysASkinFor50CoinsAndOpensTheStoreWhenCoinsAreShort()
    {
        ReturningPlayer(3, 60, 3);
        StartIn("02_Map");
        Do("wait 1");
        Do("click EggGiftBtn");
        Do("wait 1");
        Assert.Equal("for 50", TextOf("GiftPriceText"));
        Do("click GiftOpen");
        // 60 coins less the 50 price leaves 10, and the map's counter shows the same.
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal("10", TextOf("currencyText"));
        var skins = Skins();
        Assert.Equal(2, skins.Count);
        // The skin bought moves both the collected-characters and the gifts-opened achievements to
        // 1.
        Assert.Equal(1, Achievement("ach_collectedCharacters_1")["currentprogress"].AsInt);
        Assert.Equal(1, Achievement("ach_giftsOpened_1")["currentprogress"].AsInt);
        Do("wait 3");
        Assert.StartsWith("I am ", TextUnder("GiftSpeechBox", "speechText"));

        Do("click GiftSelect");
        Do("wait 1");
        Do("click EggGiftBtn");
        Do("wait 1");
        // With 10 coins the second purchase cannot be paid, so the store opens and both coins and
        // skins stay as they were.
        Do("click GiftOpen");
        Do("wait 1");
        Assert.True(GameObject.Find("StoreContainer") != null);
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(2, Skins().Count);
        NoScriptErrors();
    }
}
