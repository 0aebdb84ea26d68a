using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Back on the map from a level, the waiting popups come one at a time (event gift, free gift, review), and the
// starter pack offer comes alone the first time the player is back with level 8 unlocked.
public class PopupSequenceTests : TestBase
{
    // cook a level, then leave it from its menu: the loader brings the map back
    static void PlayALevelAndLeave()
    {
        // Button 3 is open for a player with 7 levels unlocked.
        Do("click Button 3");
        Do("click CookEasy");
        Do("wait 3");
        Assert.Equal("03_Level", Do("scene"));
        Do("click MenuButton");
        Do("click homeButton");
        // Confirming leaves the level, and the loader brings the map back.
        Do("click yesButton");
        Do("wait 3");
        Assert.Equal("02_Map", Do("scene"));
    }

    static bool Open(string name) => GameObject.Find(name) != null;

    [Fact]
    public void AfterALevelEventGiftFreeGiftAndReviewComeInTurnAndTheStarterPackAtLevel8()
    {
        SavedGame.ReturningPlayer(7, 0, 5);
        // An event gift is waiting to be shown.
        PlayerPrefs.SetInt("EventGiftBoxes", 1);
        PlayerPrefs.SetInt("ObtainedEventGift", 1);
        PlayerPrefs.SetInt("FreeGiftAvailable", 1);
        PlayerPrefs.SetInt("enableUserReview", 1);
        PlayerPrefs.SetInt("triggerUserReviewCountdown", 4);   // the level about to start makes it 5
        StartIn("02_Map");
        Do("wait 1");

        PlayALevelAndLeave();
        // Looked up after the return, because the map scene was loaded again.
        var map = GameObject.Find("Map").GetComponent<mapUI>();
        var giftPanel = GameObject.Find("GiftPanel").GetComponent<Image>();
        Assert.True(Open("EventGiftPopup"));
        // The free gift waits behind the event gift: its panel stays disabled until that popup
        // closes.
        Assert.False(giftPanel.enabled);
        Assert.False(Open("ReviewPopup"));

        Do("click EventClose");
        Do("wait 1");
        Assert.False(Open("EventGiftPopup"));
        Assert.True(giftPanel.enabled);
        Assert.True(Open("GiftOpen"));
        Assert.False(Open("ReviewPopup"));

        Do("click GiftClose");
        Do("wait 1");
        Assert.False(giftPanel.enabled);
        // The review comes last, after the gift panel closes; only one popup is counted at a time.
        Assert.True(Open("ReviewPopup"));
        Assert.Equal(1, map.numOfPopupEnabled);

        Do("click ReviewLater");
        Do("wait 1");
        Assert.False(Open("ReviewPopup"));
        Assert.Equal(0, map.numOfPopupEnabled);

        // level 7 won: the next return offers the starter pack, and only that
        PlayerPrefs.SetInt("MainLevelUnlocked", 8);
        PlayALevelAndLeave();
        // Fetched again after the second reload.
        map = GameObject.Find("Map").GetComponent<mapUI>();
        Assert.True(Open("SpecialPackPopup"));
        // With the starter pack showing, neither the event gift nor the gift panel opens.
        Assert.False(Open("EventGiftPopup"));
        Assert.False(GameObject.Find("GiftPanel").GetComponent<Image>().enabled);
        // Showing the pack saves its flag as 1, which marks the offer as made.
        Assert.Equal(1, PlayerPrefs.GetInt("Show2018EasterStarterPack"));

        Do("click SpecialPackClose");
        Do("wait 1");
        Assert.False(Open("SpecialPackPopup"));
        Assert.Equal(0, map.numOfPopupEnabled);
        NoScriptErrors();
    }
}
