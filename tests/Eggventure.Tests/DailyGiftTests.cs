/*
 * Drives the map's daily gift popup from a returning player's save by clicking its buttons, then
 * reads the reward back from PlayerPrefs and from the seven Day panels' texts and tick marks.
 * NextDay moves the saved target time into the past and reloads 02_Map, so each later claim
 * happens without a real day passing. Whether a claim is open is read from the claim button's
 * interactable state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SavedGame;

// The daily gift, a 7-day calendar on a 24-hour timer.
public class DailyGiftTests : TestBase
{
    /// <summary>
    /// Reads the tick child of Day1 to Day7 in order, so index 0 is day 1; the popup must be open,
    /// or GameObject.Find returns nothing to read.
    /// </summary>
    static bool[] Ticks() => Enumerable.Range(1, 7).Select(d => GameObject.Find("Day" + d).transform.Find("tick").gameObject.activeSelf).ToArray();

    static bool ClaimOn() => GameObject.Find("ClaimDailyGift").GetComponent<Button>().interactable;

    static void NextDay()
    {
        // One minute in the past means the 24-hour timer has already run out, and reloading 02_Map
        // makes its startup read the changed key.
        PlayerPrefs.SetString("dailyRewardTargetDateTime", DateTime.Now.AddMinutes(-1).ToString());
        StartIn("02_Map");
        Do("wait 1");
    }

    [Fact]
    public void ClaimingPaysTheDaysGiftTicksItAndTheNextDayComesAfter24Hours()
    {
        ReturningPlayer(3, 0, 3);
        StartIn("02_Map");
        Do("wait 1");
        Do("click DailyGiftBtn");
        Do("wait 1");
        Assert.Equal("Day 1", TextUnder("Day1", "dayText"));
        Assert.Equal("+10", TextUnder("Day1", "quantityText"));
        Assert.Equal("+1", TextUnder("Day2", "quantityText"));
        Assert.True(ClaimOn());

        Do("click ClaimDailyGift");
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal("+10", TextOf("RewardAmount"));
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Ticks());
        Assert.False(ClaimOn());
        // The claim stores the next claim time as a DateTime string; the 23.9 to 24 hour range
        // leaves room for the time the steps took since the claim.
        var next = DateTime.Parse(PlayerPrefs.GetString("dailyRewardTargetDateTime"));
        Assert.InRange((next - DateTime.Now).TotalHours, 23.9, 24);

        NextDay();
        Assert.Equal(2, PlayerPrefs.GetInt("dailyRewardDay"));
        Assert.Equal("dailyGiftButtonAnime", GameObject.Find("DailyGiftEffect").GetComponent<Animator>().currentState);
        Do("click DailyGiftBtn");
        Do("wait 1");
        // Reopened on day 2, the calendar still ticks only day 1 until day 2 is claimed.
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Ticks());
        Do("click ClaimDailyGift");
        Assert.Equal(4, PlayerPrefs.GetInt("PlayerLives"));   // day 2: a heart
        Assert.Equal(new[] { true, true, false, false, false, false, false }, Ticks());
        NoScriptErrors();
    }

    [Fact]
    public void AfterTheSeventhDayTheCalendarStartsOver()
    {
        ReturningPlayer(3, 0, 3);
        // Day 7 with a claim open and days 1 to 6 marked as logged in, so the claim below is the
        // calendar's last.
        PlayerPrefs.SetInt("dailyRewardDay", 7);
        PlayerPrefs.SetInt("dailyRewardAvailability", 1);
        for (int d = 1; d <= 6; d++) PlayerPrefs.SetInt("LoginDay" + d, 1);
        StartIn("02_Map");
        Do("wait 1");
        Do("click DailyGiftBtn");
        Do("wait 1");
        Do("click ClaimDailyGift");
        Assert.Equal(3, PlayerPrefs.GetInt("EventGiftBoxes"));   // day 7: three baskets
        Assert.All(Ticks(), Assert.True);

        NextDay();
        // After day 7 the counter goes back to 1, and the next test lines show the earlier week's
        // ticks cleared.
        Assert.Equal(1, PlayerPrefs.GetInt("dailyRewardDay"));
        Do("click DailyGiftBtn");
        Do("wait 1");
        Assert.All(Ticks(), Assert.False);
        Assert.True(ClaimOn());
        Do("click ClaimDailyGift");
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerCurrency"));
        NoScriptErrors();
    }
}
