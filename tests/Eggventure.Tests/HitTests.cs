using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// On 03_Level, an egg shot straight down on level 1 (hard) goes through a tomato and into a tougher one,
// then cooks a dish in the pan (its recipe bubble over it); the star meter lights a star as the score passes each threshold.
public class HitTests : TestBase
{
    static float Score() => GameObject.Find("GameManager").GetComponent<basicSettings>().totalScore;

    /// <summary>
    /// Empty texts under ScoreManager are skipped, so only scores on show are compared.
    /// </summary>
    static string[] FloatingScores() =>
        GameObject.Find("ScoreManager").GetComponentsInChildren<Text>().Where(t => t.text != "").Select(t => t.text).ToArray();

    [Fact]
    public void HitsScoreAndCountDownTheTargetTheEggCooksInThePanAndStarsLight()
    {
        EnterLevel(1, "hard");
        PlayerPrefs.SetInt("CompletedTutorial", 0);     // recipe bubbles show until the tutorial is done
        UnityEngine.Random.InitState(3);                // a draw that tries the oven twice: it must be crossed off after the first
        StartPlay();
        // Ordered top first, so [0] is the tomato the egg meets first and [1] the tougher one
        // below it.
        var tomatoes = GameObject.Find("Ingredients").transform.Cast<Transform>().Where(t => t.name == "Tomato").OrderByDescending(t => t.position.y).ToArray();
        var collectors = GameObject.Find("collectors").GetComponent<collectorManager>();
        var pan = GameObject.Find("23_Pan1");
        var stars = Enumerable.Range(1, 3).Select(i => GameObject.Find("star" + i).GetComponent<Image>()).ToArray();

        // the oven has no dish: the recipe goes to the pan, its bubble under it with one tomato
        Assert.Same(pan, collectors.selectedCollector);
        // The same x as the pan's floating score checked at the end.
        Assert.Equal(-1.25f, GameObject.Find("recipeBubble").transform.position.x);
        Assert.Equal("1", GameObject.Find("ingredientSet0").transform.Find("count").GetComponent<Text>().text);

        Do("tap 540 960");
        Do("wait 0.5");                 // the first tomato: destroyed, 200 points, the target count drops; no star yet (300)
        Assert.Equal(200f, Score());
        Assert.All(stars, s => Assert.False(s.enabled));
        Assert.Equal(new[] { "200" }, FloatingScores());
        var green = GameObject.Find("ScoreManager").GetComponentsInChildren<Text>().First(t => t.text == "200").color;
        // Only red and green are compared, which is enough to tell the green score text.
        Assert.Equal((0.3f, 0.8f), (green.r, green.g));
        Assert.Equal("food-bounce-anim", tomatoes[0].GetComponent<Animator>().currentState);
        Assert.Equal("1", GameObject.Find("topPanelIngredients").transform.GetChild(0).Find("count").GetComponent<Text>().text);

        Do("wait 0.4");                 // the tough one (3 hits) shows its first damage; the second hit scores x1.1
        // 200 + 200 x 1.1 = 420, past the first star at 300.
        Assert.Equal(420f, Score());
        Assert.Contains("220", FloatingScores());
        Assert.Equal("Tomato_damaged1", tomatoes[1].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, tomatoes[1].GetComponent<objProperties>().health);
        Assert.Equal(new[] { true, false, false }, stars.Select(s => s.enabled));
        Assert.Equal("YellowStarBlinkInAnime", stars[0].GetComponent<Animator>().currentState);
        Assert.Contains("Signal_Star", GameObject.Find("sfxController").GetComponent<AudioSource>().played);

        Do("wait 1");                   // into the pan: a dish, 200 more at the pan; the second star (500), not the third (650)
        Assert.True(tomatoes[0] == null);
        Assert.DoesNotContain("220", FloatingScores());
        Assert.Equal(1, GameObject.Find("GameManager").GetComponent<objective>().targetRemain[0]);
        Assert.Equal("23_Pan1_dishes", pan.GetComponent<Animator>().currentState);
        Assert.Equal(1, collectors.friedEggCooked);
        Assert.Null(GameObject.Find("iconSpawner"));   // nothing touched the egg as the pan took it: no marker, and no empty one left
        Assert.Contains(GameObject.Find("ScoreManager").GetComponentsInChildren<Text>(), t => t.text == "200" && t.transform.position.x == -1.25f);
        // 420 + 200 at the pan = 620: past 500, short of 650.
        Assert.Equal(620f, Score());
        Assert.Equal(new[] { true, true, false }, stars.Select(s => s.enabled));
        NoScriptErrors();
    }

    [Fact]
    public void ThreeHitsInARowShowTheComboAndNiceWithItsBonus()
    {
        EnterLevel(1, "hard");
        StartPlay();
        Do("tap 540 960");
        Do("wait 1.3");                 // two hits, the egg cooks in the pan, the next egg is in the cannon
        Assert.Equal("", SavedGame.TextOf("comboText"));
        float before = Score();

        Do("tap 540 960");
        Do("wait 0.9");                 // the third hit within 2 s of the last
        Assert.Equal("3 Combos", SavedGame.TextOf("comboText"));
        Assert.NotNull(GameObject.Find("Nice"));
        Assert.Equal("+100", SavedGame.TextOf("styleScoreText"));
        // The third hit scores 200 x 1.2 = 240, plus the 100 style bonus.
        Assert.Equal(before + 240f + 100f, Score());

        Do("wait 2.5");                 // no hit for 2 s: the combo and the multiplier reset
        Assert.Equal("", SavedGame.TextOf("comboText"));
        // Once the combo lapses the multiplier is back at 1.
        Assert.Equal(1f, GameObject.Find("balls").GetComponent<ballManager>().scoreMultiplier);
        NoScriptErrors();
    }
}
