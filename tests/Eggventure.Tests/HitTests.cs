using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// L6-L7 on 03_Level: an egg shot straight down on level 1 (hard) goes through a tomato and into a tougher one.
public class HitTests : TestBase
{
    static float Score() => GameObject.Find("GameManager").GetComponent<basicSettings>().totalScore;

    static string[] FloatingScores() =>
        GameObject.Find("ScoreManager").GetComponentsInChildren<Text>().Where(t => t.text != "").Select(t => t.text).ToArray();

    [Fact]
    public void HitsDamageAndDestroyIngredientsScoreWithTheMultiplierAndCountDownTheTarget()
    {
        LevelPlayTests.EnterLevel(1, "hard");
        LevelPlayTests.StartPlay();
        var tomatoes = GameObject.Find("Ingredients").transform.Cast<Transform>().Where(t => t.name == "Tomato").OrderByDescending(t => t.position.y).ToArray();

        Do("tap 540 960");
        Do("wait 0.5");                 // the first tomato: destroyed, 200 points, the target count drops
        Assert.Equal(200f, Score());
        Assert.Equal(new[] { "200" }, FloatingScores());
        var green = GameObject.Find("ScoreManager").GetComponentsInChildren<Text>().First(t => t.text == "200").color;
        Assert.Equal((0.3f, 0.8f), (green.r, green.g));
        Assert.Equal("food-bounce-anim", tomatoes[0].GetComponent<Animator>().currentState);
        Assert.Equal("1", GameObject.Find("topPanelIngredients").transform.GetChild(0).Find("count").GetComponent<Text>().text);

        Do("wait 0.4");                 // the tough one (3 hits) shows its first damage; the second hit scores x1.1
        Assert.Equal(420f, Score());
        Assert.Contains("220", FloatingScores());
        Assert.Equal("Tomato_damaged1", tomatoes[1].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, tomatoes[1].GetComponent<objProperties>().health);

        Do("wait 1");
        Assert.True(tomatoes[0] == null);
        Assert.DoesNotContain("220", FloatingScores());
        Assert.Equal(1, GameObject.Find("GameManager").GetComponent<objective>().targetRemain[0]);
        NoScriptErrors();
    }

    [Fact]
    public void ThreeHitsInARowShowTheComboAndNiceWithItsBonus()
    {
        LevelPlayTests.EnterLevel(1, "hard");
        LevelPlayTests.StartPlay();
        Do("tap 540 960");
        Do("wait 1.3");                 // two hits, the egg cooks in the pan, the next egg is in the cannon
        Assert.Equal("", SavedGame.TextOf("comboText"));
        float before = Score();

        Do("tap 540 960");
        Do("wait 0.9");                 // the third hit within 2 s of the last
        Assert.Equal("3 Combos", SavedGame.TextOf("comboText"));
        Assert.NotNull(GameObject.Find("Nice"));
        Assert.Equal("+100", SavedGame.TextOf("styleScoreText"));
        Assert.Equal(before + 240f + 100f, Score());

        Do("wait 2.5");                 // no hit for 2 s: the combo and the multiplier reset
        Assert.Equal("", SavedGame.TextOf("comboText"));
        Assert.Equal(1f, GameObject.Find("balls").GetComponent<ballManager>().scoreMultiplier);
        NoScriptErrors();
    }
}
