using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The level editor's save (JsonLoader.jsonSave, on the developer panel's Save button) writes the level's JSON:
// theme, shots, win flags, score, targets, to Assets/Resources/LevelData/Level_N[difficulty].json under the
// project folder (the working directory, as in the Unity editor: here a temp folder).
public class LevelSaveTests : TestBase
{
    [Fact]
    public void SaveWritesTheLevelFileOfItsDifficulty()
    {
        // The working directory is kept so the finally block can restore it; otherwise later tests
        // would resolve relative paths inside a deleted folder.
        string cwd = Directory.GetCurrentDirectory();
        // A new GUID-named folder for each run, so a Level_2_normal.json from an earlier run can't
        // satisfy the read.
        string project = Path.Combine(Path.GetTempPath(), "eggventure-project-" + Guid.NewGuid().ToString("N"));
        // Only the folder is made here; the level file itself has to come from the save.
        Directory.CreateDirectory(Path.Combine(project, "Assets/Resources/LevelData"));
        Directory.SetCurrentDirectory(project);
        try
        {
            SavedGame.ReturningPlayer(3, 0, 5);
            PlayerPrefs.SetInt("LastPlayedLevel", 2);
            PlayerPrefs.SetString("LastPlayedLevelDifficulty", "normal");
            StartIn("03_Level");
            Do("wait 1");
            var goal = GameObject.Find("GameManager").GetComponent<objective>();
            goal.targetRemain[1] = 0;           // as edited: the second target taken out

            Do("click devSaveLevel");           // no file yet for this level: it is made, then written
            // Level 2 at difficulty "normal" gives Level_2_normal.json, relative to the project
            // folder set above.
            var saved = JSON.Parse(File.ReadAllText("Assets/Resources/LevelData/Level_2_normal.json"));
            Assert.Equal("diner", saved["theme"].Value);
            Assert.Equal(5, saved["shotsRemain"].AsInt);
            Assert.Equal("true", saved["winByClearingObj"].Value);
            Assert.Equal("false", saved["winByHiddenObj"].Value);
            Assert.Equal(goal.scoreRequired, saved["targetScore"].AsInt);
            // The target edited down to 0 remaining isn't written, which leaves one entry.
            Assert.Equal(1, saved["targets"].Count);
            Assert.Equal(goal.targetName[0].GetComponent<objProperties>().objectID, saved["targets"][0]["name"].Value);
            Assert.Equal(goal.targetRemain[0], saved["targets"][0]["remain"].AsInt);
            NoScriptErrors();
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(project, true);
        }
    }
}
