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
    for (int index = 0; index < 5; ++index)
    {
      if (targetName[index] != null)
        this.targetName[index].name = this.targetName[index].GetComponent<objProperties>().objectName;
    }
  }

  public void compareIngredients(string ingredientName)
  {
    for (int index = 0; index < 5; ++index)
    {
      if ((UnityEngine.Object)targetName[index] != (UnityEngine.Object)null && targetName[index].name == ingredientName)
      {
        if (targetRemain[index] == 0)
          ((Behaviour)targetIconText[index]).enabled = false;
        else
        {
          --targetRemain[index];
          ((Behaviour)targetIconText[index]).enabled = true;
        }
      }
    }
    this.objectiveTextIconScript.ingredientIconTextCheck(this.winByClearingObj);
  }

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

  public bool hasCompletedAllObjectives()
  {
    bool flag = false;
    bool objectivesCompleted1 = true;
    bool objectivesCompleted2 = true;
    bool objectivesCompleted3 = true;
    bool complete = true;
    if (basicSettingsScript.totalScore < scoreRequired)
      objectivesCompleted1 = false;
    this.totalTargetRemain = this.targetRemain[0] + this.targetRemain[1] + this.targetRemain[2] + this.targetRemain[3] + this.targetRemain[4];
    if (this.winByClearingObj && this.totalTargetRemain > 0)
      objectivesCompleted2 = false;
    if (winByHiddenObj && this.totalHiddenRemain > 0)
      objectivesCompleted3 = false;
    if (winByCollectObj)
    {
      int num = 0;
      for (int index = 0; index < collectorObjsList.Count; ++index)
      {
        if (!collectorObjsList[index].GetComponent<collectorScript>().targetsCollected)
          ++num;
      }
      if (num > 0)
        complete = false;
    }

    if (objectivesCompleted1 && objectivesCompleted2 && (objectivesCompleted3 && complete))
    {
      this.objectivesCompleted = true;
      flag = true;
    }
    return flag;
  }

  private void calculateStarAward()
  {
    float num1 = 0.0f;
    for(int count = 0; count < sceneInfoScript.objDict.Count; count++)
    {
      float num2 = 0f;
      num2 = this.scriptManagerScript.ScoreManagerScript.GetComponent<ScoreManager>().getScore(sceneInfoScript.objDict.Keys.ElementAt(count), sceneInfoScript.objDict.Values.ElementAt(count));
      num1 += num2;
    }
    this.oneStarScoreMultiplier *= num1;
    this.twoStarsScoreMultiplier *= num1;
    this.threeStarsScoreMultiplier *= num1;

    scoreRequired = (int)(oneStarScoreMultiplier * 1f);

    string[] strArray = new string[7]{ "calculateStarAward > [One Star:", oneStarScoreMultiplier.ToString(), " Two Stars:", twoStarsScoreMultiplier.ToString(), " Three Stars:", threeStarsScoreMultiplier.ToString(), "]" };
    UnityEngine.Debug.Log("objective: " + string.Concat(strArray));
  }

  public void triggerStarAward()
  {
    if ((double)basicSettingsScript.totalScore >= oneStarScoreMultiplier && (double)basicSettingsScript.totalScore < twoStarsScoreMultiplier)
      this.starAwarded = 1;
    else if ((double)basicSettingsScript.totalScore >= twoStarsScoreMultiplier && (double)basicSettingsScript.totalScore < threeStarsScoreMultiplier)
      this.starAwarded = 2;
    else if ((double)basicSettingsScript.totalScore >= threeStarsScoreMultiplier)
      this.starAwarded = 3;
    this.starVariance = this.starAwarded - this.starsActivated;
    if (this.starAwarded <= this.starsActivated)
      return;
    for (int starsActivated = this.starsActivated; starsActivated < this.starAwarded; ++starsActivated)
    {
      if (!((Behaviour) this.starImages[starsActivated]).enabled)
      {
        UnityEngine.Debug.Log((object) (">>>>>>> activate star " + (object) starsActivated));
        ((Behaviour) this.starImages[starsActivated]).enabled = true;
        this.starAnimators[starsActivated].Play(this.starAnimationName);
        ++this.starsActivated;
      }
    }
    this.scriptManagerScript.sfxControllerScript.playSound("Signal_Star", false);
  }
}
