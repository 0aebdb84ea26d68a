using UnityEngine;
using Xunit;

// The tutorial level 00_Tutorial (Tutorial_Logic): swipe to aim, tap to shoot, then cook with the tomato with
// eggs that never run out; then CompletedTutorial is set and the map follows.
public class TutorialTests : TestBase
{
    /// <summary>The instruction shown (Tutorial_Logic shows one of TutorialCanvas's children at a time).</summary>
    static string Step()
    {
        foreach (Transform c in GameObject.Find("TutorialCanvas").transform)
            if (c.gameObject.activeSelf) return c.name;
        return "";
    }

    [Fact]
    public void SwipeTapThenCookTheTomatoAndTheMapFollows()
    {
        StartIn("00_Tutorial");     // a new player
        Do("wait 2");
        Assert.Equal("swipeToAim", Step());

        // Nothing fires until the aim swipe, so the ball container stays empty.
        Do("tap 540 1000");         // a tap before the swipe fires nothing
        Do("wait 1");
        Assert.Equal(0, GameObject.Find("balls").transform.childCount);
        Assert.Equal("swipeToAim", Step());

        Do("drag 540 1200 100 1200");
        Do("wait 1");
        Assert.Equal("tapToShoot", Step());
        Do("tap 540 1000");
        Do("wait 4");                   // the egg misses; the tomato appears
        Assert.Equal("tryCookWithTomato", Step());
        // "Infinite" is shown while shotsRemain holds at 10.
        Assert.Equal("Infinite", SavedGame.TextOf("shotsRemainText"));
        Assert.Equal(10, GameObject.Find("GameManager").GetComponent<basicSettings>().shotsRemain);
        // Stays 0 until the tomato is cooked.
        Assert.Equal(0, PlayerPrefs.GetInt("CompletedTutorial"));

        Do("drag 540 1200 700 1200");   // back a little to the right: at the tomato
        Do("wait 0.5");
        Do("tap 540 1000");
        Do("wait 1.5");
        Assert.Equal("tutorialCompleted", Step());
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedTutorial"));
        // The map loads within about 5 s of completion.
        Do("wait 5");
        Assert.Equal("02_Map", Do("scene"));
        NoScriptErrors();
    }
}
