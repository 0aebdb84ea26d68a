/*
 * Static helpers that write a returning player's PlayerPrefs and read back the JSON save files and
 * on-screen texts the tests check. Tests call ReturningPlayer before StartIn. Every file helper
 * resolves its path through SaveFile under Application.persistentDataPath, which TestBase points
 * at a fresh temp folder for each test.
 */
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A returning player's save as the game writes it (map tutorials done), and what the map tests read back.</summary>
static class SavedGame
{
    /// <summary>
    /// All five completion flags are set to 1 so the map opens without its tutorials. Unlocked,
    /// coins and lives are written exactly as given, with no range check.
    /// </summary>
    public static void ReturningPlayer(int unlocked, int coins, int lives)
    {
        PlayerPrefs.SetInt("newPlayerKey", 1);
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        PlayerPrefs.SetInt("CompletedGiftBoxTutorial", 1);
        PlayerPrefs.SetInt("CompletedEggGiftTutorial", 1);
        PlayerPrefs.SetInt("CompletedCharacterSelectionTutorial", 1);
        PlayerPrefs.SetInt("MainLevelUnlocked", unlocked);
        PlayerPrefs.SetInt("PlayerCurrency", coins);
        PlayerPrefs.SetInt("PlayerLives", lives);
    }

    public static string SaveFile(string name) => Path.Combine(Application.persistentDataPath, name);

    /// <summary>CharacterSkin.json's "characterSkin" entries.</summary>
    public static JSONNode Skins() => JSON.Parse(File.ReadAllText(SaveFile("CharacterSkin.json")))["characterSkin"];

    /// <summary>
    /// Wraps the given object text in a characterSkin root, the same shape Skins reads back. The
    /// argument is inserted verbatim, so it must already be valid JSON.
    /// </summary>
    public static void WriteSkins(string json) => File.WriteAllText(SaveFile("CharacterSkin.json"), "{\"characterSkin\":" + json + "}");

    /// <summary>An achievement's entry in achievements_save.json (achievementid, currentprogress, obtainedrewards, currenttier).</summary>
    public static JSONNode Achievement(string id)
    {
        // Throws if the file is missing. The loop returns the first entry whose achievementid
        // matches, or null if none does, so indexing the result of an unknown id fails.
        var list = JSON.Parse(File.ReadAllText(SaveFile("achievements_save.json")))["AchievementsProgress"].AsArray;
        for (int i = 0; i < list.Count; i++)
            if (list[i]["achievementid"].Value == id) return list[i];
        return null;
    }

    /// <summary>
    /// Both text helpers throw if the named object or its Text component is not there. TextUnder
    /// finds the child by name under the parent's transform, which suits children with a generic
    /// name such as Text.
    /// </summary>
    public static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static string TextUnder(string parent, string child) => GameObject.Find(parent).transform.Find(child).GetComponent<Text>().text;
}
