/*
 * Writes a returning player's progress, opens 02_Map and checks what the map shows. It then drives
 * the level picker's Cook button first with no hearts and then with five. Progress comes from two
 * sources: ReturningPlayer and a PlayerScore.json written into the save folder before the scene
 * starts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SavedGame;

// The map shows progress, and a level is picked and cooked, on 02_Map as Play builds it.
public class MapTests : TestBase
{
    [Fact]
    public void MapShowsUnlockedLevelsStarsCoinsAndHearts()
    {
        // The 1234 coins show as "1,234" and the 3 lives as three opaque hearts.
        ReturningPlayer(2, 1234, 3);
        // Level 1's saved entry gives it two stars, so star child 1 is shown and child 2 is
        // hidden.
        File.WriteAllText(SaveFile("PlayerScore.json"), "{\"Level 1\":{\"StarAward\":\"2\",\"HiScore\":\"150\"}}");
        StartIn("02_Map");
        Do("wait 1");

        Assert.Equal(3, PlayerPrefs.GetInt("MainLevelAvailable"));
        Assert.True(GameObject.Find("Button 1").GetComponent<Button>().interactable);
        Assert.True(GameObject.Find("Button 2").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("Button 3").GetComponent<Button>().interactable);
        var stars = GameObject.Find("Button 1").transform.Find("starIcon");
        Assert.True(stars.GetChild(1).gameObject.activeSelf);
        Assert.False(stars.GetChild(2).gameObject.activeSelf);
        Assert.Equal("1,234", TextOf("currencyText"));
        // Hearts 1 to 5 are read in order: the three lives give alpha 1, and the rest give alpha
        // 0.
        var alphas = Enumerable.Range(1, 5).Select(i => GameObject.Find("heart" + i).GetComponent<Image>().color.a).ToArray();
        Assert.Equal(new[] { 1f, 1f, 1f, 0f, 0f }, alphas);
        NoScriptErrors();
    }

    [Fact]
    public void CookStartsTheChosenLevelOrAsksForHeartsWhenThereAreNone()
    {
        ReturningPlayer(1, 0, 0);
        StartIn("02_Map");
        Do("wait 1");
        Do("click Button 1");
        Do("wait 1");
        Do("click CookButton");
        Do("wait 2");
        // With no hearts, Cook stays on 02_Map and opens the refill-heart popup.
        Assert.Equal("02_Map", Do("scene"));
        Assert.True(GameObject.Find("C_RefillHeart") != null);

        // Lives are set directly before the popup closes, so the second Cook has a heart to spend
        // and leaves 4.
        PlayerPrefs.SetInt("PlayerLives", 5);
        Do("click RefillHeartClose");
        Do("wait 1");
        Do("click Button 1");
        Do("wait 1");
        Do("click CookButton");
        Do("wait 5");
        Assert.Equal("03_Level", Do("scene"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastPlayedLevel"));
        Assert.Equal("easy", PlayerPrefs.GetString("LastPlayedLevelDifficulty"));
        Assert.Equal(4, PlayerPrefs.GetInt("PlayerLives"));   // Cook took a heart
        NoScriptErrors();
    }
}
