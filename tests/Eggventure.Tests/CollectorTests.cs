using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// L10-L11 on 03_Level, level 1: the pan cooks a dish for an egg that broke ingredients (its recipe bubble over it),
// and the star meter lights a star as the score passes each threshold.
public class CollectorTests : TestBase
{
    [Fact]
    public void TheRecipeGoesToThePanAndAnEggThatBrokeIngredientsCooksADish()
    {
        SavedGame.ReturningPlayer(3, 100, 5);
        PlayerPrefs.SetInt("CompletedTutorial", 0);     // recipe bubbles show until the tutorial is done
        PlayerPrefs.SetInt("LastPlayedLevel", 1);
        UnityEngine.Random.InitState(3);                // a draw that tries the oven twice: it must be crossed off after the first
        StartIn("03_Level");
        Do("wait 1");
        LevelPlayTests.StartPlay();
        var collectors = GameObject.Find("collectors").GetComponent<collectorManager>();
        var pan = GameObject.Find("23_Pan1");

        // the oven has no dish: the recipe goes to the pan, its bubble under it with one tomato
        Assert.Same(pan, collectors.selectedCollector);
        Assert.Equal(-1.25f, GameObject.Find("recipeBubble").transform.position.x);
        Assert.Equal("1", GameObject.Find("ingredientSet0").transform.Find("count").GetComponent<Text>().text);

        Do("tap 540 960");
        Do("wait 1.5");                 // through both tomatoes into the pan
        Assert.Equal("23_Pan1_dishes", pan.GetComponent<Animator>().currentState);
        Assert.Equal(1, collectors.friedEggCooked);
        Assert.Contains(GameObject.Find("ScoreManager").GetComponentsInChildren<Text>(), t => t.text == "200" && t.transform.position.x == -1.25f);
        Assert.Equal(620f, GameObject.Find("GameManager").GetComponent<basicSettings>().totalScore);
        NoScriptErrors();
    }

    [Fact]
    public void StarsLightAsTheScorePassesEachThreshold()
    {
        LevelPlayTests.EnterLevel(1);   // stars at 300, 500 and 650 points
        LevelPlayTests.StartPlay();
        var stars = Enumerable.Range(1, 3).Select(i => GameObject.Find("star" + i).GetComponent<Image>()).ToArray();
        var sfx = GameObject.Find("sfxController").GetComponent<AudioSource>();

        Do("tap 540 960");
        Do("wait 0.5");                 // 200: none yet
        Assert.All(stars, s => Assert.False(s.enabled));
        Do("wait 0.4");                 // 420: the first
        Assert.Equal(new[] { true, false, false }, stars.Select(s => s.enabled));
        Assert.Equal("YellowStarBlinkInAnime", stars[0].GetComponent<Animator>().currentState);
        Assert.Contains("Signal_Star", sfx.played);
        Do("wait 1");                   // 620 with the pan: the second, not the third
        Assert.Equal(new[] { true, true, false }, stars.Select(s => s.enabled));
        NoScriptErrors();
    }
}
