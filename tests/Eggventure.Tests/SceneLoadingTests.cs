using System;
using UnityEngine;
using Xunit;

// Scenes change behind the fade loader; leaving a level asks for an interstitial when the pacing allows it
// (more than 10 levels unlocked, and the timer ran out or more than 3 levels played; never with Remove Ads),
// and the map then opens the refill-hearts popup at 0 lives, else its popup sequence.
public class SceneLoadingTests : TestBase
{
    /// <summary>
    /// The log line that shows an interstitial was asked for; the tests check this line.
    /// </summary>
    const string AdAsked = "AdManager: no interstitial ad available";

    static void Save(int unlocked, int lives, int levelPlayed, DateTime nextAd)
    {
        SavedGame.ReturningPlayer(unlocked, 0, lives);
        // LastPlayedLevel 1 makes StartIn("03_Level") load level 1.
        PlayerPrefs.SetInt("LastPlayedLevel", 1);
        PlayerPrefs.SetInt("LevelPlayed", levelPlayed);
        PlayerPrefs.SetInt("FreeGiftAvailable", 1);
        // The next-ad time is saved as DateTime text; a time already past means the timer has run
        // out.
        PlayerPrefs.SetString("sceneTransferAdTimeSaveKey", nextAd.ToString());
    }

    static void LeaveLevelByMenu()
    {
        Do("click MenuButton");
        Do("click homeButton");
        // The echoed reply confirms the click reached the yes button before the fade begins.
        Assert.Equal("> clicked yesButton", Do("click yesButton"));
    }

    [Fact]
    public void AfterEnoughLevelsLeavingALevelAsksForAnAdAndTheMapOpensItsPopups()
    {
        // 12 unlocked, 5 lives, 3 played and 2 minutes left on the timer: only the count of levels
        // played can allow the ad.
        Save(12, 5, 3, DateTime.Now.AddMinutes(2));
        StartIn("02_Map");
        Do("wait 1");
        Do("click Button 1");
        Do("wait 1");
        Do("click CookEasy");
        Do("wait 5");
        Assert.Equal("03_Level", Do("scene"));
        // Starting the level makes LevelPlayed 4, more than 3, but the ad is asked for only on
        // leaving.
        Assert.Equal(4, PlayerPrefs.GetInt("LevelPlayed"));
        Assert.DoesNotContain(AdAsked, logs);

        LeaveLevelByMenu();
        var fade = GameObject.Find("FadeSprite").GetComponent<Animator>();
        // The ad is asked for while the fade-in plays, before the map loads.
        Assert.Equal("FadeIn", fade.currentState);
        Assert.Contains(AdAsked, logs);
        // Asking resets LevelPlayed and SceneTransferAdAvailable, so the pacing starts over.
        Assert.Equal(0, PlayerPrefs.GetInt("LevelPlayed"));
        Assert.Equal(0, PlayerPrefs.GetInt("SceneTransferAdAvailable"));

        Do("wait 5");
        Assert.Equal("02_Map", Do("scene"));
        Assert.Equal("FadeOut", fade.currentState);
        // With 5 lives and a free gift waiting, the map opens its popup sequence, not the refill
        // popup.
        Assert.True(GameObject.Find("Map").GetComponent<mapUI>().numOfPopupEnabled > 0);
        Assert.Null(GameObject.Find("C_RefillHeart"));
        NoScriptErrors();
    }

    [Theory]
    [InlineData(12, 0, -1, true)]   // the 2.5-minute timer ran out while playing
    [InlineData(12, 1, -1, false)]  // Remove Ads bought
    [InlineData(10, 0, -1, false)]  // not more than 10 levels unlocked yet
    [InlineData(12, 0, 2, false)]   // timer still running, few levels played
    public void TheAdIsPacedByTimerLevelsAndRemoveAds(int unlocked, int removeAds, int minutesToNextAd, bool adAsked)
    {
        // LevelPlayed is 0; -1 puts the next-ad time a minute in the past.
        Save(unlocked, 5, 0, DateTime.Now.AddMinutes(minutesToNextAd));
        PlayerPrefs.SetInt("RemoveAds", removeAds);
        StartIn("03_Level");
        Do("wait 1");

        LeaveLevelByMenu();
        Assert.Equal(adAsked, logs.Contains(AdAsked));
        Do("wait 5");
        Assert.Equal("02_Map", Do("scene"));
        NoScriptErrors();
    }

    [Fact]
    public void LeavingALevelWithNoHeartsLeftOpensTheRefillPopupOnTheMap()
    {
        // With 2 unlocked and 0 lives there are too few levels for an ad, and the map has to open
        // the refill popup.
        Save(2, 0, 0, DateTime.Now.AddMinutes(2));
        StartIn("03_Level");
        Do("wait 1");

        LeaveLevelByMenu();
        Do("wait 5");
        Assert.Equal("02_Map", Do("scene"));
        Assert.NotNull(GameObject.Find("C_RefillHeart"));
        NoScriptErrors();
    }
}
