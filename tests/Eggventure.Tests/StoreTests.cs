/*
 * Checks the store popup opened from the map and from a level's out-of-eggs popup, reading
 * PlayerPrefs, texts and StoreBtn's interactable flag. Purchases that billing never confirms
 * change neither the coins nor Remove Ads. A purchase feedback call locks StoreBtn until its wait
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SavedGame;

// The store's coin packs and Remove Ads go to billing, which answers unpaid: nothing is credited.
public class StoreTests : TestBase
{
    [Fact]
    public void UnpaidPurchasesCreditNothing()
    {
        ReturningPlayer(3, 100, 3);
        PlayerPrefs.SetInt("EventGiftBoxes", 0);
        StartIn("02_Map");
        Do("wait 1");
        Do("click StoreBtn");
        Do("wait 1");
        foreach (var pack in new[] { "BuySmall", "BuyMedium", "BuyLarge", "BuyExtraLarge", "RemoveAds" })
            Assert.Equal("> clicked " + pack, Do("click " + pack));
        Do("wait 2");
        // The tuple checks coins and EventGiftBoxes together. EventGiftBoxes stays at the 0 set
        // above.
        Assert.Equal((100, 0), (PlayerPrefs.GetInt("PlayerCurrency"), PlayerPrefs.GetInt("EventGiftBoxes")));
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        Assert.Equal("100", TextOf("currencyText"));
        // coinsPurchased stays empty because no purchase feedback ran.
        Assert.Equal("", TextOf("coinsPurchased"));

        Do("click StoreClose");
        Do("wait 1");
        Assert.True(GameObject.Find("StoreContainer") == null);
        Assert.True(GameObject.Find("StoreBtn").GetComponent<Button>().interactable);
        NoScriptErrors();
    }

    [Fact]
    public void AfterACompletedPurchaseWithNoGiftBoxesDueTheStoreButtonAnswersAgain()
    {
        ReturningPlayer(3, 100, 3);
        StartIn("02_Map");
        Do("wait 1");
        Do("click StoreBtn");
        Do("wait 1");
        // Called directly rather than through billing. StoreBtn is disabled at once and enabled
        // again within the 2 s wait.
        Object.FindObjectOfType<StorePopup>().enablePurchaseCoinsFeedbacks(300);   // billing's answer to a paid medium pack (no EventGiftBoxes key)
        Assert.False(GameObject.Find("StoreBtn").GetComponent<Button>().interactable);
        Do("wait 2");
        Assert.True(GameObject.Find("StoreBtn").GetComponent<Button>().interactable);
        NoScriptErrors();
    }

    [Fact]
    public void TheLevelStorePageKeepsTheAndroidTabletLayout()
    {
        // Platform and screen size are set before the level loads, so the store opened from the
        // out-of-eggs popup uses the 1200 by 1920 portrait layout whose pivot is checked below.
        Application.platform = RuntimePlatform.Android;
        Screen.width = 1200; Screen.height = 1920;
        EnterAndMissEveryEgg(5, 4);
        Do("click freeEggButton");
        Do("wait 1");
        Do("click buyEggsButton");
        Do("wait 1");
        Assert.Equal(new Vector2(0.47f, 0.56f), ((RectTransform)GameObject.Find("StoreCanvas").transform).pivot);
        NoScriptErrors();
    }
}
