using UnityEngine;
using Xunit;

// L1: booting a level loads Level_N with its difficulty, the layout, shots, targets, star thresholds and pools.
public class LevelBootTests : TestBase
{
    [Fact]
    public void LevelBootsFromItsDifficultyFile()
    {
        PlayerPrefs.SetInt("newPlayerKey", 1);
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        PlayerPrefs.SetInt("PlayerLives", 5);
        PlayerPrefs.SetInt("LastPlayedLevel", 1);
        PlayerPrefs.SetString("LastPlayedLevelDifficulty", "normal");
        StartIn("03_Level");
        Do("wait 0.5");

        var gameManager = GameObject.Find("GameManager");
        Assert.Equal(4, gameManager.GetComponent<basicSettings>().shotsRemain);
        var goal = gameManager.GetComponent<ScriptManager>().objectiveScript;
        Assert.Equal(new[] { 2, 1 }, goal.targetRemain[..2]);
        Assert.True(goal.scoreRequired > 0);
        Assert.Equal(2, GameObject.Find("sceneInfo").GetComponent<sceneInfo>().objDict["Tomato"]);
        Assert.NotNull(GameObject.Find("level_1_normal(Clone)"));
        Assert.Equal(1, GameObject.Find("powerUps").transform.childCount);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelPlayed"));
        NoScriptErrors();
    }
}
