using System.IO;
using UnityEngine;
using Xunit;

// The developer panel on 03_Level (developerControls): level and coins shown, hearts and coins up and down, game
// speed, previous/next/typed level, unlock all levels, and resetting the save (AppManager.assignData and the JSON files).
public class DeveloperPanelTests : TestBase
{
    [Fact]
    public void PanelChangesHeartsCoinsSpeedLevelsAndResetsTheSave()
    {
        SavedGame.ReturningPlayer(1, 100, 4);
        PlayerPrefs.SetInt("LastPlayedLevel", 1);
        PlayerPrefs.SetString("LastPlayedLevelDifficulty", "easy");
        // A saved score for Level 1, which the reset must remove.
        File.WriteAllText(SavedGame.SaveFile("PlayerScore.json"), "{\"Level 1\":{\"StarAward\":\"3\",\"HiScore\":\"900\"}}");
        StartIn("03_Level");
        Do("wait 1");

        Do("click devButton");          // the panel starts open: closed, then open again
        Do("click devButton");
        Assert.Equal(" Level 1", SavedGame.TextUnder("devButton", "Text"));
        Assert.Equal("100 Coins", SavedGame.TextOf("devCoinText"));

        Do("click devHeartPlus");
        // Hearts stop at 5.
        Do("click devHeartPlus");       // at the most already
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        Do("click devHeartMinus");
        Assert.Equal(4, PlayerPrefs.GetInt("PlayerLives"));
        Do("click devCoinsPlus");
        // Each click adds 1000 coins, so 100 becomes 1100.
        Assert.Equal("1100 Coins", SavedGame.TextOf("devCoinText"));
        Do("click devCoinsMinus");
        // Two steps down from 1100 stop at 0 and never go negative.
        Do("click devCoinsMinus");      // never below 0
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerCurrency"));
        Do("click devSpeedPlus");
        // The speed moves in steps of 0.1.
        Assert.Equal(1.1f, Time.timeScale, 3);
        Do("click devSpeedMinus");
        Assert.Equal(1f, Time.timeScale, 3);
        Do("click devUnlockAll");
        // Unlocking all sets the unlocked level to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("MainLevelUnlocked"));

        Do("click previousLevelButton"); // there is no level 0 to go back to
        Assert.Equal(1, PlayerPrefs.GetInt("LastPlayedLevel"));
        Assert.NotNull(GameObject.Find("level_1(Clone)"));
        // Types the digit 2 and loads that level.
        Do("click devNum2");
        Do("click devLoadTyped");
        Do("wait 1");
        Assert.Equal(2, PlayerPrefs.GetInt("LastPlayedLevel"));
        Assert.NotNull(GameObject.Find("level_2(Clone)"));
        Do("click nextLevelButton");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("level_3(Clone)"));

        Do("click devReset");
        Do("wait 1");
        Assert.Equal("01_MainMenu", Do("scene"));
        // The reset goes back to the main menu, with one level unlocked, full hearts, level 1 and
        // the tutorial not done.
        Assert.Equal(1, PlayerPrefs.GetInt("MainLevelUnlocked"));
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastPlayedLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("CompletedTutorial"));
        Assert.DoesNotContain("Level 1", File.ReadAllText(SavedGame.SaveFile("PlayerScore.json")));
        NoScriptErrors();
    }
}
