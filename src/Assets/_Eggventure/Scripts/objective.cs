/*
 * Tracks a level's win conditions and its star rating. triggerStart wires up the managers,
 * converts the star multipliers into score thresholds and names target objects for matching, so it
 * must run before any other method here. compareIngredients counts down the targets,
 * hasCompletedAllObjectives checks each enabled condition, and checkEndGame turns that into a win
 * or fail popup. triggerStarAward, called often by balls, lights star images as the score passes
 * each threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class objective : MonoBehaviour
{
  public enum ObjectiveStatuses
  {
    incomplete,
    completed
  }

  /// <summary>
  /// The three multipliers are fractions until calculateStarAward overwrites them with absolute
  /// score thresholds.
  /// </summary>
  public int goldEarnPerStarAward = 1;
  public float oneStarScoreMultiplier = 0.3f;
  public float twoStarsScoreMultiplier = 0.5f;
  public float threeStarsScoreMultiplier = 0.65f;
  public objective.ObjectiveStatuses objectiveStatus;
  public int extraMovesViaCoins;
  public int extraMovesForFree;
  public int UNcoinsToRevive;
  public int scoreRequired;
  public bool winByHiddenObj;
  public bool winByCollectObj;
  public bool canContinue = true;
  public bool winByClearingObj = true;
  public bool objectivesCompleted = false;
  public GameObject[] targetName;
  public int[] targetRemain;
  public int totalTargetRemain;
  public int hiddenObjRequired;
  public int totalHiddenRemain;
  public int starAwarded;
  public List<string> hiddenObjName = new List<string>();
  public Text scoreRequiredText;
  public Text currentScoreText;
  public List<Image> targetIconImages = new List<Image>();
  public List<Text> targetIconText = new List<Text>();
  public GameObject[] targetIconObj;
  public List<GameObject> iconPos = new List<GameObject>();
  public List<GameObject> collectorObjsList = new List<GameObject>();
  public List<GameObject> winGameBallList = new List<GameObject>();
  public List<GameObject> chosenHiddenObjList = new List<GameObject>();
  public List<GameObject> unchosenHiddenObjList = new List<GameObject>();
  private popupMenu popupMenuScript;
  private basicSettings basicSettingsScript;
  private int hiddenObjs;
  private cannonManager cannonScript;
  private bool winPopupAvailable;
  private string starAnimationName = "YellowStarBlinkInAnime";
  private ballManager ballManagerScript;
  public ScriptManager scriptManagerScript;
  public objectiveTextIcon objectiveTextIconScript;
  public textAnimeController textAnimeControllerScript;
  public sceneInfo sceneInfoScript;
  public Image[] starImages;
  public Animator[] starAnimators;
  public int starsActivated;
  private int starVariance;
  private menuManager menuManagerComponent;

  private void Start()
  {  
  }

  public void triggerStart(menuManager menuManagerScript)
  {
    menuManagerComponent = menuManagerScript;
    GameObject gameManagerObj = GameObject.Find("GameManager");
    scriptManagerScript = gameManagerObj.GetComponent<ScriptManager>();
    ballManagerScript = scriptManagerScript.ballManagerScript;
    GameObject popupObj = GameObject.Find("popups");
    popupMenuScript = scriptManagerScript.popupMenuScript;
    cannonScript = scriptManagerScript.cannonScript;
    basicSettingsScript = scriptManagerScript.basicSettingsScript;
    sceneInfoScript = scriptManagerScript.sceneInfoScript;
    textAnimeControllerScript = scriptManagerScript.textAnimeControllerScript;
    this.objectiveTextIconScript = this.GetComponent<objectiveTextIcon>();
    objectiveTextIconScript.assignProperties(this.GetComponent<objective>());
    calculateStarAward();
    // Exactly five target slots are assumed here and in targetRemain.
    for (int index = 0; index < 5; ++index)
    {
      if (targetName[index] != null)
        this.targetName[index].name = this.targetName[index].GetComponent<objProperties>().objectName;
    }
  }

  /// <summary>
  /// Each matching slot loses one from its remaining count; a slot already at zero hides its count
  /// text instead.
  /// </summary>
  public void compareIngredients(string ingredientName)
  {
    for (int index = 0; index < 5; ++index)
    {
      if (targetName[index] != null && targetName[index].name == ingredientName)
      {
        if (targetRemain[index] == 0)
          targetIconText[index].enabled = false;
        else
        {
          --targetRemain[index];
          targetIconText[index].enabled = true;
        }
      }
    }
    this.objectiveTextIconScript.ingredientIconTextCheck(this.winByClearingObj);
  }

  /// <summary>
  /// The first time everything is complete, buttons are disabled. If the game has not already
  /// ended, the cannon is emptied, all balls are destroyed and the win popup and analytics fire.
  /// Later calls show the win again once no ball remains. Failing needs zero shots and an empty
  /// scene.
  /// </summary>
  public void checkEndGame()
  {
    if (this.hasCompletedAllObjectives())
    {
      if (!this.winPopupAvailable)
      {
        menuManagerComponent.buttonAvailability(false);
        if (!basicSettingsScript.endGame)
        {
          basicSettingsScript.endGame = true;
          this.winPopupAvailable = true;
          cannonScript.emptyCannon();
          ballManagerScript.StartCoroutine(ballManagerScript.delayDestroyAllballs(0f));
          Debug.Log("objective 1");
          popupMenuScript.triggerWin();
          GAHelper.GAHelperInstance.logEvent("Progression", "Level completed", "Level " + basicSettingsScript.currentLevel, basicSettingsScript.shotsRemain);
          GAHelper.GAHelperInstance.logEvent("Interest", "Egg launch", "Level " + basicSettingsScript.currentLevel, cannonScript.cannonShootScript.numOfBallLaunched);
        }
      }
      else if (!ballManagerScript.atLeastOneBallOnScene())
      {
        basicSettingsScript.endGame = true;
        Debug.Log("objective 2");
        popupMenuScript.triggerWin();
      }
      this.triggerStarAward();
    }
    else if (basicSettingsScript.shotsRemain == 0 && !ballManagerScript.atLeastOneBallOnScene())
      popupMenuScript.StartCoroutine(popupMenuScript.delayedFailMsg());
  }

  /// <summary>
  /// Score is always checked. Targets, hidden objects and collectors count only when their win flag
  /// is set, and a disabled condition stays true.
  /// </summary>
  public bool hasCompletedAllObjectives()
  {
    bool allCompleted = false;
    bool scoreReached = true;
    bool targetsCleared = true;
    bool hiddenObjsFound = true;
    bool complete = true;
    if (basicSettingsScript.totalScore < scoreRequired)
      scoreReached = false;
    // Sums the five target slots.
    this.totalTargetRemain = this.targetRemain[0] + this.targetRemain[1] + this.targetRemain[2] + this.targetRemain[3] + this.targetRemain[4];
    if (this.winByClearingObj && this.totalTargetRemain > 0)
      targetsCleared = false;
    if (winByHiddenObj && this.totalHiddenRemain > 0)
      hiddenObjsFound = false;
    if (winByCollectObj)
    {
      int uncollectedCount = 0;
      for (int index = 0; index < collectorObjsList.Count; ++index)
      {
        if (!collectorObjsList[index].GetComponent<collectorScript>().targetsCollected)
          ++uncollectedCount;
      }
      if (uncollectedCount > 0)
        complete = false;
    }

    if (scoreReached && targetsCleared && (hiddenObjsFound && complete))
    {
      // objectivesCompleted is only ever set true here and never reset.
      this.objectivesCompleted = true;
      allCompleted = true;
    }
    return allCompleted;
  }

  /// <summary>
  /// Sums each object's score from ScoreManager over objDict, then scales the multipliers. For a
  /// total of 1000 this gives thresholds of 300, 500 and 650, and scoreRequired becomes 300.
  /// </summary>
  private void calculateStarAward()
  {
    float totalSceneScore = 0.0f;
    for(int count = 0; count < sceneInfoScript.objDict.Count; count++)
    {
      totalSceneScore += this.scriptManagerScript.ScoreManagerScript.GetComponent<ScoreManager>().getScore(sceneInfoScript.objDict.Keys.ElementAt(count), sceneInfoScript.objDict.Values.ElementAt(count));
    }
    this.oneStarScoreMultiplier *= totalSceneScore;
    this.twoStarsScoreMultiplier *= totalSceneScore;
    this.threeStarsScoreMultiplier *= totalSceneScore;

    scoreRequired = (int)(oneStarScoreMultiplier * 1f);

    UnityEngine.Debug.Log("objective: " + string.Concat(new string[7]{ "calculateStarAward > [One Star:", oneStarScoreMultiplier.ToString(), " Two Stars:", twoStarsScoreMultiplier.ToString(), " Three Stars:", threeStarsScoreMultiplier.ToString(), "]" }));
  }

  /// <summary>
  /// starAwarded is left unchanged when the score is below one star. Stars are enabled only from
  /// starsActivated upward. For example, with thresholds 300/500/650 and a score of 520, stars 0
  /// and 1 light and play their blink animation.
  /// </summary>
  public void triggerStarAward()
  {
    if (basicSettingsScript.totalScore >= oneStarScoreMultiplier && basicSettingsScript.totalScore < twoStarsScoreMultiplier)
      this.starAwarded = 1;
    else if (basicSettingsScript.totalScore >= twoStarsScoreMultiplier && basicSettingsScript.totalScore < threeStarsScoreMultiplier)
      this.starAwarded = 2;
    else if (basicSettingsScript.totalScore >= threeStarsScoreMultiplier)
      this.starAwarded = 3;
    this.starVariance = this.starAwarded - this.starsActivated;
    if (this.starAwarded <= this.starsActivated)
      return;
    for (int starIndex = this.starsActivated; starIndex < this.starAwarded; ++starIndex)
    {
      if (!this.starImages[starIndex].enabled)
      {
        UnityEngine.Debug.Log(">>>>>>> activate star " + starIndex);
        this.starImages[starIndex].enabled = true;
        this.starAnimators[starIndex].Play(this.starAnimationName);
        ++this.starsActivated;
      }
    }
    this.scriptManagerScript.sfxControllerScript.playSound("Signal_Star", false);
  }
}
