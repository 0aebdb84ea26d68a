using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// On 03_Level, what an egg meets besides ingredients (platforms, on/off switches, the stove) and the power-ups.
public class LevelObjectTests : TestBase
{
    const string AimLeft = "drag 540 960 0 1700";      // the cannon at its left limit (70)
    const string AimRight = "drag 540 960 1080 1900";  // at its right limit (290)

    static AudioSource Sfx => GameObject.Find("sfxController").GetComponent<AudioSource>();

    [Fact]
    public void ASwitchFoldsThePlatformAwayAndBackABabyEggSplitsAndTheStoveSplashesEggs()
    {
        // The stove tip is marked as seen so its popup does not hold up play.
        PlayerPrefs.SetInt("completedDeathTrapTutorial", 1);
        EnterLevel(3);
        StartPlay();
        var bread = GameObject.Find("51_BreadA");
        var toggle = GameObject.Find("onOffSwitch").GetComponent<level_onOffSwitch>();

        Do(AimLeft);
        Do("tap 540 960");
        Do("wait 1");                   // it brushed the theme's decoration, whose swing starts over
        Assert.True(GameObject.Find("decoration").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);
        Do("wait 1");                   // past the switch: the bread shrinks away before the egg gets there
        // The switch turned it off: the bread is scaled to 0 and the egg passes without the bounce
        // sound.
        Assert.Equal(level_onOffSwitch.statuses.off, toggle.status);
        Assert.Equal(0f, bread.transform.localScale.x);
        Assert.DoesNotContain("BreadCollide", Sfx.played);

        Do("tap 540 960");
        Do("wait 2");                   // the switch again: the bread comes back in time and the egg bounces on it
        Assert.Equal(level_onOffSwitch.statuses.on, toggle.status);
        Assert.Equal(1f, bread.transform.localScale.x);
        Assert.Contains("BreadCollide", Sfx.played);
        Assert.True(bread.GetComponent<Animator>().enabled);
        // No splashes yet, since no egg has reached the stove.
        Assert.DoesNotContain(EngineHost.SceneObjects(), g => g.name.StartsWith("eggSplash"));

        Do(AimRight);
        Do(AimRight);                   // from the left limit it takes two drags to reach the right one
        Do("tap 540 960");
        Do("wait 1.4");                 // the baby egg splits the egg in two; both fall onto the stove (the death trap) and splash
        Assert.Null(GameObject.Find("Split"));
        Assert.Contains("destroy ball", logs);
        var splashes = EngineHost.SceneObjects().Where(g => g.name.StartsWith("eggSplash")).ToArray();
        // One splash for each half of the split egg, both within the stove's height band.
        Assert.Equal(2, splashes.Length);
        Assert.All(splashes, g => Assert.InRange(g.transform.position.y, 3.5f, 5.5f));
        // No egg is left after the splashes, the split one included.
        Assert.Empty(GameObject.Find("balls").transform.Cast<Transform>());
        Assert.Null(GameObject.Find("split ball"));
        NoScriptErrors();
    }

    [Fact]
    public void ChiliFiresFourBulletsPumpkinBlastsAroundAndCarrotEnlargesTheEgg()
    {
        EnterLevel(1);
        StartPlay();
        var mushroom = GameObject.Find("Mushroom");
        Do(AimRight);
        Do("tap 540 960");
        Do("wait 1.5");                 // the chili: four bullets out of it
        Assert.Null(GameObject.Find("Chili"));
        // The chili gives four bullets yet counts as one power-up.
        Assert.Equal(4, EngineHost.SceneObjects().Count(g => g.name == "pow_001_bullet(Clone)"));
        Assert.Equal(1, GameObject.Find("balls").GetComponent<ballManager>().powerUpCollected);
        Do("wait 1.5");                 // the left one broke the mushroom across the level
        Assert.True(mushroom == null);
        // The mushroom's count drops to 0 along with it.
        Assert.Equal(0, GameObject.Find("sceneInfo").GetComponent<sceneInfo>().objDict["Mushroom"]);

        // Level 2 is started from the same scene by setting the last played level before loading
        // again.
        PlayerPrefs.SetInt("LastPlayedLevel", 2);
        StartIn("03_Level");
        Do("wait 1");
        StartPlay();
        Do("tap 540 960");              // straight down: through the carrot, the egg grows
        // Taken just after the tap, the egg fired is the last child of balls.
        var egg = GameObject.Find("balls").transform.Cast<Transform>().Last();
        Do("wait 1.1");
        Assert.Null(GameObject.Find("Enlarge"));
        // Wider than 0.6 shows it grew; it is also heavier, at mass 2.
        Assert.True(egg.localScale.x > 0.6f);
        Assert.Equal(2f, egg.GetComponent<Rigidbody2D>().mass);
        Assert.Equal(1.5f, egg.GetComponent<ballProperties>().enlargeSize);   // the size it grows to, kept for a next time
        Assert.Contains("Enlarge_01", Sfx.played);

        var corn = GameObject.Find("Ingredients").transform.Cast<Transform>().First(t => t.name == "Corn" && t.position.x < 0);
        Do("wait 1");
        Do(AimLeft);
        Do("tap 540 960");
        Do("wait 3");                   // the pumpkin's blast reaches the corn below it: both corns are gone
        Assert.Null(GameObject.Find("Explosion"));
        Assert.True(corn == null);
        // Both corns count toward the first target, which reaches 0.
        Assert.Equal(0, GameObject.Find("GameManager").GetComponent<objective>().targetRemain[0]);
        NoScriptErrors();
    }
}
