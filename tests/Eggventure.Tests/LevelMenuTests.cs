/*
 * Two facts drive the level menu with clicks and waits, and read the result from Time, the
 * cannon's input lock, the scene name and the PlayerPrefs lives. The first runs pause and resume,
 * a cancelled Restart, a confirmed Restart and then Home. The second confirms Restart with no
 * lives left.
 */
using UnityEngine;
using Xunit;

// The in-level menu (menuManager): pause and resume, Restart costs a heart after "are you sure", and with no heart
// left it goes to the map instead.
public class LevelMenuTests : TestBase
{
    [Fact]
    public void PauseFreezesTheGameAndRestartCostsAHeart()
    {
        EnterLevel(2, "easy", 0, 4);
        StartPlay();
        var cannon = GameObject.Find("cannon").GetComponent<cannonMovement>();

        Do("click MenuButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(cannon.lockPlayerInput);
        float t = Time.time;
        // With timeScale at 0, Time.time must not move across a one-second wait.
        Do("wait 1");
        Assert.Equal(t, Time.time);
        Do("click resumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(cannon.lockPlayerInput);

        Do("click MenuButton");
        Do("click restartButton");
        Assert.Equal("You will lose one life", SavedGame.TextOf("loseLifeText"));
        // No closes the prompt without charging anything, so lives stay at 4.
        Do("click noButton");
        Assert.Null(GameObject.Find("endGameMenu"));
        Assert.Equal(4, PlayerPrefs.GetInt("PlayerLives"));

        Do("click MenuButton");
        Do("click restartButton");
        Do("click yesButton");
        // The wait gives the reload time to finish before 03_Level and its objective popup are
        // checked.
        Do("wait 3");
        Assert.Equal("03_Level", Do("scene"));
        Assert.NotNull(GameObject.Find("ObjectivePopup"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerLives"));

        StartPlay();                    // a cancelled Restart does not stick: Map then goes to the map
        Do("click MenuButton");
        Do("click restartButton");
        Do("click noButton");
        Do("click MenuButton");
        Do("click homeButton");
        Do("click yesButton");
        Do("wait 3");
        Assert.Equal("02_Map", Do("scene"));
        // Home after a cancelled Restart costs nothing, so lives stay at 3.
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerLives"));
        NoScriptErrors();
    }

    [Fact]
    public void RestartWithNoHeartLeftGoesToTheMap()
    {
        EnterLevel(2, "easy", 0, 0);
        StartPlay();
        Do("click MenuButton");
        Do("click restartButton");
        Do("click yesButton");
        // With zero lives a confirmed Restart ends on the map, and lives stay at 0.
        Do("wait 3");
        Assert.Equal("02_Map", Do("scene"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerLives"));
        NoScriptErrors();
    }
}
