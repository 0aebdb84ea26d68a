/*
 * One fact enters level 1 on normal difficulty, then reads the outcome from named scene objects
 * and PlayerPrefs and requires that no script errors were logged.
 */
using UnityEngine;
using Xunit;

// Booting a level loads Level_N with its difficulty, the layout, shots, targets, star thresholds and pools.
public class LevelBootTests : TestBase
{
    [Fact]
    public void LevelBootsFromItsDifficultyFile()
    {
        EnterLevel(1, "normal");

        var gameManager = GameObject.Find("GameManager");
        Assert.Equal(4, gameManager.GetComponent<basicSettings>().shotsRemain);
        var goal = gameManager.GetComponent<ScriptManager>().objectiveScript;
        // Only the first two target slots are compared, so any further slots in targetRemain are
        // left unchecked.
        Assert.Equal(new[] { 2, 1 }, goal.targetRemain[..2]);
        Assert.True(goal.scoreRequired > 0);
        Assert.Equal(2, GameObject.Find("sceneInfo").GetComponent<sceneInfo>().objDict["Tomato"]);
        Assert.NotNull(GameObject.Find("level_1_normal(Clone)"));
        Assert.Equal(1, GameObject.Find("powerUps").transform.childCount);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelPlayed"));
        NoScriptErrors();
    }
}
