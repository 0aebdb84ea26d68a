/*
 * Simulates a returning player's session on the map and checks the achievement list against the
 * saved achievement data. The first day played is counted as soon as the map opens. Opening the
 * free gift while the panel is closed fills the gift row. Claiming that row pays 5 coins, moves
 * both gift achievements to tier 2 and sends the claimed row to the bottom. Rows and Row read the
 * drawn panel back as text so each step can be compared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SavedGame;

// Achievements counted as the player plays, listed claimable first, claimed for coins or hearts, tier by tier.
public class AchievementTests : TestBase
{
    /// <summary>
    /// Enumerates the container's child rows top to bottom. Each call reads them afresh, so the
    /// test calls it again after the claim to see the new order.
    /// </summary>
    static Transform[] Rows() => GameObject.Find("AchievementContainer").transform.Cast<Transform>().ToArray();

    /// <summary>
    /// Joins a row's first text child (the title) and its third (the progress), so "Open a gift"
    /// and "1/1" give "Open a gift 1/1". Child 1 holds the progress bar, child 3 the claim button
    /// and child 4 the image checked after claiming.
    /// </summary>
    static string Row(Transform row) => row.GetChild(0).GetComponent<Text>().text + " " + row.GetChild(2).GetComponent<Text>().text;

    [Fact]
    public void TheFirstDayAndAnOpenedGiftAreCountedAndClaimingPaysAndMovesTheTierOn()
    {
        ReturningPlayer(3, 0, 3);
        PlayerPrefs.SetInt("FreeGiftAvailable", 1);
        StartIn("02_Map");
        Do("wait 1");
        Assert.Equal(1, Achievement("ach_playSessions_1")["currentprogress"].AsInt);   // the first day played
        Do("click AchievementBtn");     // the rows are drawn while the gift is not opened yet, and kept
        Do("wait 1");
        Do("click AchievementClose");
        Do("wait 1");

        Do("click GiftBoxBtn");
        Do("wait 1");
        Do("click GiftOpen");
        Do("wait 3");
        Do("click GiftClose");
        Do("wait 1");
        int coins = PlayerPrefs.GetInt("PlayerCurrency");

        Do("click AchievementBtn");
        Do("wait 1");
        var rows = Rows();
        Assert.Equal("Open a gift 1/1", Row(rows[0]));
        Assert.Equal(500f, rows[0].GetChild(1).GetChild(0).GetComponent<RectTransform>().sizeDelta.x);   // the bar full, in a row drawn partial before
        Assert.True(rows[0].GetChild(3).GetComponent<Button>().interactable);
        Assert.False(rows[1].GetChild(3).GetComponent<Button>().interactable);
        Assert.Contains("Play on 3 days 1/3", rows.Select(Row));
        Assert.True(GameObject.Find("AchievementBadge").GetComponent<Image>().enabled);

        Do("click ClaimButton");
        // The claim adds 5 to the coins read after the gift was opened and before the panel was
        // shown again.
        Assert.Equal(coins + 5, PlayerPrefs.GetInt("PlayerCurrency"));
        // The first gift achievement should record one reward taken and sit on tier 2, and the
        // second gift entry should sit on tier 2 as well.
        Assert.Equal((1, 2), (Achievement("ach_giftsOpened_1")["obtainedrewards"].AsInt, Achievement("ach_giftsOpened_1")["currenttier"].AsInt));
        Assert.Equal(2, Achievement("ach_giftsOpened_2")["currenttier"].AsInt);
        rows = Rows();
        Assert.Contains("Open 10 gifts 1/10", rows.Select(Row));
        Assert.Equal("Open a gift 1/1", Row(rows.Last()));
        Assert.True(rows.Last().GetChild(4).GetComponent<Image>().enabled);
        Assert.False(GameObject.Find("AchievementBadge").GetComponent<Image>().enabled);
        NoScriptErrors();
    }
}
