/*
 * Holds the per-level game state on the manager object: start and end flags, score, shots
 * remaining, difficulty and play timing. Awake only caches the ScriptManager and popup menu.
 * triggerStart must then be called to bind the score text, show the starting score and bump the
 * play counters kept in PlayerPrefs. The startGame coroutine opens a level in order through the
 * ingredient, cannon and collector scripts, and updateAchievement later forwards each of those
 * scripts' counters to achievements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class basicSettings : MonoBehaviour
{
    //===================== ingredient difficulty ===================
    public enum difficulties
    {
        /// <summary>
        /// nil is the enum's zero value, so difficulty reads nil until getLevelDifficulty assigns
        /// it.
        /// </summary>
        nil,
        easy,
        normal,
        hard
    }
    //==================================================================

    //===================== global setup ===================
    public bool gameStarted;
    public bool endGame;
    public bool triggerPopup;
    bool ballsDetected;
    public int currentLevel;
    public difficulties difficulty;
    public int levelSelected;
    public int lastLevel;
    //===================================================

    //===================== objs setup ===================
    GameObject ballSpawnerObj;
    //====================================================

    //===================== cannon setup ===================
    public int shotsRemain;
    //==================================================

    // Total Score
    public float totalScore;
    public Text totalScoreText;

    // Ref Other Scripts
    private ScriptManager scriptManagerScript;
    /// <summary>
    /// Assigned only in startGame, so updateAchievement needs startGame to have run first.
    /// </summary>
    private ingredientManager ingredientManagerScript;
    private popupMenu popupMenuScript;

    /// <summary>
    /// Running total of seconds played: each calculateClearStageTimer call adds the real time
    /// elapsed since timeStart, so timeStart must be reset whenever a play span begins, or the same
    /// span is counted twice.
    /// </summary>
    public float clearedTime;
    public System.DateTime startTime;
    public System.DateTime endTime;
    public float timeStart;
    public float timePause;

    public GameObject objParent;

    public bool leavingScene;
    private int stagePlayed;

    //==========analytics===================
    public string levelDifficultyString;
    int levelPlayed;
    System.DateTime clearStageTime;

    private void Awake()
    {
        ballSpawnerObj = GameObject.Find("ballSpawner");

        scriptManagerScript = GetComponent<ScriptManager>();
        // A GameObject named popups must exist and be active at Awake; otherwise Find returns null
        // and GetComponent throws.
        popupMenuScript = GameObject.Find("popups").GetComponent<popupMenu>();

    }

    /* whenever we want to trigger things, we use trigger function,
     * instead of Awake() or Start() function. Because Awake() or Start() 
     * function could be conflict with another script's Awake() or Start() function.
     * Code will probably malfunction.
     * USE trigger function INSTEAD
    */
    public void triggerStart()
    {
        // Relies on ScoreManagerScript already being set on ScriptManager. UpdatePlayerScore below
        // writes to this Text, so this assignment has to come first.
        totalScoreText = scriptManagerScript.ScoreManagerScript.totalScoreText.GetComponent<Text>();

        objParent = GameObject.Find("objs");

        UpdatePlayerScore(0);

        calculatePlayCount();
        getLevelDifficulty();

        // GetInt returns 0 for a missing key, so the first ever play stores 1.
        stagePlayed = PlayerPrefs.GetInt("LevelPlayed");
        stagePlayed++;
        PlayerPrefs.SetInt("LevelPlayed", stagePlayed);
        Debug.Log("LevelPlayed = " + stagePlayed);
    }

    void getLevelDifficulty()
    {
        string prefix = string.Empty;

        // On a first run the key is missing, so easy is written and used.
        if (!PlayerPrefs.HasKey("LastPlayedLevelDifficulty"))
        {
            PlayerPrefs.SetString("LastPlayedLevelDifficulty", "easy");
            difficulty = difficulties.easy;
            levelDifficultyString = "easy";

            Debug.Log("nil");
        }
        else if (PlayerPrefs.GetString("LastPlayedLevelDifficulty") == "easy")
        {
            difficulty = difficulties.easy;
            levelDifficultyString = "easy";

            Debug.Log("Difficulty: easy");
        }
        else if (PlayerPrefs.GetString("LastPlayedLevelDifficulty") == "normal")
        {
            prefix = "_normal";
            difficulty = difficulties.normal;
            levelDifficultyString = "normal";

            Debug.Log("Difficulty: normal");
        }
        else if (PlayerPrefs.GetString("LastPlayedLevelDifficulty") == "hard")
        {
            prefix = "_hard";
            difficulty = difficulties.hard;
            levelDifficultyString = "hard";

            Debug.Log("Difficulty: hard");
        }
        else
        {
            // Any other stored string lands here: the analytics string becomes easy while
            // difficulty keeps its current value.
            prefix = "_easy";
            levelDifficultyString = "easy";

            Debug.Log("JsonLoader_: Error");
        }
    }

    void calculatePlayCount()
    {
        // The countdown only advances if the key was already created, outside the 00_Tutorial
        // scene, and with enableUserReview set to 1; e.g. a stored 3 becomes 4.
        if (PlayerPrefs.HasKey("triggerUserReviewCountdown"))
        {
            if (Application.loadedLevelName != "00_Tutorial" &&
                PlayerPrefs.GetInt("enableUserReview") == 1)
            {
                levelPlayed = PlayerPrefs.GetInt("triggerUserReviewCountdown") + 1;
                PlayerPrefs.SetInt("triggerUserReviewCountdown", levelPlayed);
            }
        }
    }

    //===================== score functions =====================
    public void UpdatePlayerScore(float scoreObtained)
    {
        totalScore += scoreObtained;
        // F0 rounds to a whole number for display, e.g. 12.6 shows as 13.
        totalScoreText.text = totalScore.ToString("F0");
    }
    //===================== projectiles remaining functions =====================

    public void addBalls(int numOfBall)
    {
        shotsRemain += numOfBall;
        scriptManagerScript.cannonScript.ballRemainBubble.GetComponent<Image>().enabled = true;
        scriptManagerScript.cannonScript.cannonShootScript.eggSpeechBubble(shotsRemain);
    }

    public void calculateClearStageTimer()
    {
        timePause = Time.realtimeSinceStartup;
        clearedTime += (timePause - timeStart);

        // The (int) cast truncates, so 45.8 seconds is logged as 45.
        GAHelper.GAHelperInstance.logEvent("Behaviour", "Play time per level", "Level " + currentLevel, (int)clearedTime);
    }

    public IEnumerator startGame()
    {
        ingredientManagerScript = scriptManagerScript.ingredientManagerScript;

        // Only the 03_Level scene lays out ingredient heights; in other scenes the Ingredients
        // object is hidden. Find returns null for an inactive object, so it must still be active
        // here.
        if (Application.loadedLevelName == "03_Level")
        {
            ingredientManagerScript.ingredientHeightList(false);
        }
        else
        {
            GameObject.Find("Ingredients").SetActive(false);
        }

        // Waiting spawnTime lets the ingredients finish spawning before the cannon checks whether
        // to spawn a ball, then 0.5 s more passes before a collector is picked.
        yield return new WaitForSeconds(ingredientManagerScript.spawnTime);

        scriptManagerScript.cannonScript.checkSpawnBallCondition(false);

        yield return new WaitForSeconds(0.5f);

        scriptManagerScript.collectorManagerScript.randomSelectCollector();
    }

    public void updateAchievement()
    {
        Debug.Log("trigger update achievement");
        ingredientManagerScript.updateIngredientsAchievement();
        scriptManagerScript.cannonScript.updateBallsFiredAchievement();
        scriptManagerScript.ballManagerScript.updateDeathSplashPowerupAchievement();
        scriptManagerScript.collectorManagerScript.updateDishesCookedAchievement();
    }

    public void gameHasStarted()
    {
        gameStarted = true;
    }
}
