using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// On 03_Level as Play builds it: the objective popup and top panel, starting play, aiming by dragging and
// tapping to shoot, for a returning player entering a level from the map.
public class LevelPlayTests : TestBase
{
    /// <summary>
    /// The first text under each entry is its count.
    /// </summary>
    static string[] Counts(string parent) =>
        GameObject.Find(parent).transform.Cast<Transform>().Select(t => t.GetComponentsInChildren<Text>().First().text).ToArray();

    [Fact]
    public void ObjectivePopupAndTopPanelShowLevelEggsAndTargets()
    {
        EnterLevel(2);

        // The scene opens with the popup still entering.
        Assert.Equal("level_popupEnterSceneUpward", GameObject.Find("ObjectivePopup").GetComponent<Animator>().currentState);
        Assert.Equal("2", SavedGame.TextOf("levelText"));
        // Level 2 gives 5 eggs.
        Assert.Equal("5", SavedGame.TextOf("moveRemainText"));
        Assert.Equal(new[] { "2", "1" }, Counts("objectiveTargets"));
        Assert.Equal(new[] { "2", "1" }, Counts("topPanelIngredients"));
        var goal = GameObject.Find("GameManager").GetComponent<objective>();
        Assert.Equal(2, goal.targetIconText.Count);
        Assert.Equal(2, GameObject.Find("GameManager").GetComponent<basicSettings>().currentLevel);
        NoScriptErrors();
    }

    [Fact]
    public void StartClosesTheObjectiveShowsTheTipOnceThenIngredientsAndTheFirstEgg()
    {
        EnterLevel(3);
        var ingredient = GameObject.Find("Ingredients").transform.GetChild(0).GetComponent<SpriteRenderer>();
        // Ingredients stay hidden at alpha 0 until play starts.
        Assert.Equal(0f, ingredient.color.a);

        Do("click objectiveStartButton");
        Do("wait 1");
        Assert.Null(GameObject.Find("ObjectivePopup"));
        Assert.NotNull(GameObject.Find("DeathTrapTutorialPopup"));
        Assert.Equal("STOVE", SavedGame.TextOf("stove"));
        // The stove tip is marked seen as soon as it shows, so it never returns on level 3.
        Assert.Equal(1, PlayerPrefs.GetInt("completedDeathTrapTutorial"));
        // No egg appears until the tip is closed.
        Assert.Null(GameObject.Find("ball"));

        Do("click closeButton");
        Do("wait 3");
        Assert.Null(GameObject.Find("DeathTrapTutorialPopup"));
        Assert.Equal(1f, ingredient.color.a);
        Assert.True(GameObject.Find("GameManager").GetComponent<basicSettings>().gameStarted);
        Assert.Equal("ballSpawner", GameObject.Find("ball").transform.parent.name);
        // Level 3 gives 6 eggs.
        Assert.Equal("6 eggs", SavedGame.TextOf("shotsRemainText"));

        // the second time on level 3 the tip stays away: play starts straight from the objective
        StartIn("03_Level");
        Do("wait 1");
        StartPlay();
        Assert.Null(GameObject.Find("DeathTrapTutorialPopup"));
        Assert.NotNull(GameObject.Find("ball"));
        NoScriptErrors();
    }

    [Fact]
    public void DraggingTurnsTheCannonWithinItsLimitsAndTheDotsStopAtTheFirstIngredient()
    {
        EnterLevel(1);
        StartPlay();
        var cannon = GameObject.Find("cannon");
        var dots = cannon.GetComponent<cannonAimer>().trajectoryPoints;
        // Dots not in use are parked at x = 15, so they are left out.
        Vector3[] Used() => dots.Select(d => d.transform.position).Where(p => p.x != 15f).ToArray();

        // straight down: the dots end where the egg would meet the first tomato (0, 4)
        Assert.Equal(180f, cannon.transform.eulerAngles.z);
        // The last dot lands between 4.5 and 5.5, just above the tomato at y 4.
        Assert.InRange(Used().Last().y, 4.5f, 5.5f);
        // Fewer dots are used than the pool holds, because the path stops short.
        Assert.True(Used().Length < dots.Count);

        Do("drag 540 960 740 960");     // a little to the right: the cannon turns, the egg would go right
        Do("wait 0.1");
        float z = cannon.transform.eulerAngles.z;
        Assert.InRange(z, 190f, 240f);
        Assert.True(Used().Last().x > 1f);

        Do("drag 540 960 1080 1900");   // far: held at the limit
        Do("wait 0.1");
        // The drag goes past the limit, so the angle is held at 290.
        Assert.Equal(290f, cannon.transform.eulerAngles.z);
        // Aiming spends no shot.
        Assert.Equal(5, GameObject.Find("GameManager").GetComponent<basicSettings>().shotsRemain);
        // the dots trace a flight towards the target point (a second's travel) falling at the egg's gravity scale (1.5)
        Vector3 c = cannon.transform.position, v = GameObject.Find("targetPoint").transform.position - c;
        float g = Physics2D.gravity.magnitude * cannon.GetComponent<cannonShoot>().gravityScale;
        // Each dot must fit y = y0 + vy t - g t² / 2, with t taken from x. With Unity's default
        // gravity, g = 9.81 x 1.5 = 14.715.
        Assert.All(Used(), p => { float t = (p.x - c.x) / v.x; Assert.Equal(c.y + v.y * t - g * t * t / 2, p.y, 2); });
        NoScriptErrors();
    }

    [Fact]
    public void TapFiresTheEggUnderGravityAndTheBubbleCountsDown()
    {
        EnterLevel(1, "hard");
        Do("click objectiveStartButton");
        Do("wait 2");
        var settings = GameObject.Find("GameManager").GetComponent<basicSettings>();

        // a tap while the egg is still dropping into the cannon does nothing
        Do("tap 540 960");
        // The tap does nothing: 3 shots remain and no egg has been fired.
        Assert.Equal(3, settings.shotsRemain);
        Assert.Equal(0, GameObject.Find("balls").transform.childCount);

        Do("wait 1");
        var egg = GameObject.Find("ball");
        var face = egg.transform.Find("FacialExpression").GetComponent<Animator>();
        Assert.Equal("3 eggs", SavedGame.TextOf("shotsRemainText"));
        Assert.Equal("Worry01", face.currentState);

        Do("tap 540 960");
        Assert.Equal("balls", egg.transform.parent.name);
        Assert.Equal(2, settings.shotsRemain);
        // At 3 shots the text reads "eggs", and from 2 it reads "left".
        Assert.Equal("2 left", SavedGame.TextOf("shotsRemainText"));
        var body = egg.GetComponent<Rigidbody2D>();
        Assert.Equal(1.5f, body.gravityScale);
        float v1 = body.velocity.y;
        Do("wait 0.2");
        // Falling and speeding up: the velocity is negative and grows in size under gravity.
        Assert.True(body.velocity.y < v1 && v1 < 0);

        Do("wait 0.3");                 // through the first tomato
        Assert.Equal("Laugh", face.currentState);
        Do("wait 1");                   // the next egg: two left
        // With two shots left, the egg waiting in the spawner wears the Worry02 face.
        Assert.Equal("Worry02", GameObject.Find("ballSpawner").transform.GetChild(0).Find("FacialExpression").GetComponent<Animator>().currentState);
        NoScriptErrors();
    }
}
