/*
 * Shows style-text animations and the combo counter for ingredient and power-up hits. triggerStart
 * must run before any check, because it sets the settings, objective and sound references.
 * checkTriggerCondition plays one animation at a time. While any child of this object is active, a
 * must-play request is queued in playOrders. deactivateOnPlayEnd waits for the longest child clip,
 * hides the object and replays the next queued one. Once the queue is empty and the game is won,
 * it starts the win popup.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class textAnimeController : MonoBehaviour
{
    //Skip text ani when ing hit is 0
    public bool disableStyleText = false;

    //Everytime the object hit gets trigger once; otherwise, the animation play once only
    public GameObject ingredientMasterObj;
    public int ingredientComboHits;
    public int ingredientNumOfTypes;
    public int ingredientMasterScore;
    public int styleTextScore;
    public int recipeTextScore;

    public Text scoreText;

    //There is text animation for 5 "ing-ing-ing-ing-ing"
    public GameObject goodSeasoningObj;
    public int goodSeasoningComboHits;
    public bool goodSeasoningEnabled;

    public GameObject fullOfFlavorObj;
    public int numOfIngredientTypes;

    public List<GameObject> starAwardAnimation = new List<GameObject>();
    public bool hasTriggeredStarAwardAnimation;

    public GameObject soSmoothObj;
    public int ingredientsNeeded;

    public GameObject niceObj;
    public int niceCombosRequired;
    public bool niceEnabled;

    //combo hits
    public Text comboText;
    public int comboCount;
    /// <summary>
    /// Seconds without a new hit before the combo counter, multiplier and good-seasoning flag are
    /// cleared.
    /// </summary>
    public float comboResetTime = 2f;
    public GameObject masterChefObj;
    public List<Text> extraEggText = new List<Text>();
    public float extraEggYOffset;
    public string extraEggString = "Extra Egg";

    //play order
    public List<GameObject> playOrders = new List<GameObject>();

    public GameObject gameManagerObj;

    objective objectiveScript;
    public ScriptManager scriptManagerScript;
    basicSettings basicSettingsScript;

    public Tutorial_Logic tutorialLogicComponent;

    sfxController sfxControllerScript;

    GameObject tutorialObj;

    // Use this for initialization
    void Start()
    {

    }

    public void triggerStart(ScriptManager scriptManager)
    {
        scriptManagerScript = scriptManager;
        basicSettingsScript = scriptManagerScript.basicSettingsScript;
        objectiveScript = gameManagerObj.GetComponent<objective>();
        sfxControllerScript = scriptManagerScript.sfxControllerScript;
    }

    public void ingredientCollisionCheck()
    {
        totalComboText();
        ingredientMasterCheck();
        niceCheck();
    }

    public void powerUpCollisionCheck()
    {
        //regardless of powerup collision, it will count as ingredient collision as the player has earned a powerup
        ingredientCollisionCheck();
        // The combo has already been incremented by ingredientCollisionCheck, so the count passed
        // here includes this hit.
        goodSeasoningCheck(comboCount);
    }

    public void ingredientMasterCheck()
    {
        // Fires once the ingredient list is empty. It then sets disableStyleText, so afterwards
        // only star awards and this object can still display.
        if (scriptManagerScript.ingredientManagerScript.onSceneIngredients.Count == 0)
        {
            Debug.Log("trigger ingredient master");
            checkTriggerCondition(ingredientMasterObj, true);
            disableStyleText = true;
        }
    }

    //play after every ingedient collision
    public void goodSeasoningCheck(int comboHits)
    {
        // Strictly more than 5, so the sixth hit in a combo is the first to qualify; the flag
        // clears when the combo resets.
        if (comboHits > 5 && !goodSeasoningEnabled)
        {
            goodSeasoningEnabled = true;
            checkTriggerCondition(goodSeasoningObj, true);
        }
    }

    //so smooth, play after the ball destroyed
    public void soSmoothCheck()
    {
        checkTriggerCondition(soSmoothObj, false);
    }

    public void fullOfFlavorCheck(GameObject targetObj, int numOfTypes)
    {
        // The flag lives on the ball, so each ball can show this text at most once.
        if (!targetObj.GetComponent<ballProperties>().fullOfFlavorTriggered && numOfTypes >= numOfIngredientTypes)
        {
            targetObj.GetComponent<ballProperties>().fullOfFlavorTriggered = true;
            checkTriggerCondition(fullOfFlavorObj, false);
        }
    }

    //nice, sequencial
    public void niceCheck()
    {
        // niceEnabled stops it from firing again while set; unlike goodSeasoningEnabled, the combo
        // reset does not clear it.
        if (comboCount >= niceCombosRequired && !niceEnabled)
        {
            niceEnabled = true;
            checkTriggerCondition(niceObj, false);
        }
    }

    public void masterChefCheck()
    {
        checkTriggerCondition(masterChefObj, true);
    }

    public IEnumerator triggerExtraEgg(GameObject targetCollector)
    {
        Text eggText = null;
        // Takes a pooled label when one is free; with an empty pool it only waits and shows
        // nothing.
        if (extraEggText.Count > 0)
        {
            eggText = extraEggText[0];
            extraEggText.Remove(eggText);
            eggText.text = extraEggString;
            eggText.transform.position = new Vector2(targetCollector.transform.position.x, targetCollector.transform.position.y + extraEggYOffset);
        }
        // Wait time is the first clip of the first child Animator under masterChefObj, so the
        // label lasts as long as that animation.
        yield return new WaitForSeconds(masterChefObj.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length);
        if (eggText != null && eggText.text != null)
        {
            eggText.text = string.Empty;
            extraEggText.Add(eggText);
        }
    }

    public void totalComboText()
    {
        //get and update
        comboCount++;
        // Each hit starts its own reset timer; only the timer started by the latest hit can clear
        // the combo.
        StartCoroutine(delayResetCombo());

        //UI components
        if (comboCount > 2)
        {
            // The label appears from the third hit, e.g. "3 " followed by the localized word for
            // Combos.
            comboText.text = comboCount + " " + Singleton<LocaleHelper>.Instance.GetLocalizedValue("Combos");
        }
        else
        {
            comboText.text = string.Empty;
        }

        //sound effect of combo count
        switch (comboCount)
        {
            case 1:
                sfxControllerScript.playSound("01_Collide C (low)");
                break;
            case 2:
                sfxControllerScript.playSound("02_Collide D");
                break;
            case 3:
                sfxControllerScript.playSound("03_Collide E");
                break;
            case 4:
                sfxControllerScript.playSound("04_Collide F");
                break;
            case 5:
                sfxControllerScript.playSound("05_Collide G");
                break;
            case 6:
                sfxControllerScript.playSound("06_Collide A");
                break;
            case 7:
                sfxControllerScript.playSound("07_Collide B");
                break;
            case 8:
                sfxControllerScript.playSound("08_Collide C (high)");
                break;
            // Hits beyond eight keep the highest note.
            default:
                sfxControllerScript.playSound("08_Collide C (high)");
                break;
        }
    }

    IEnumerator delayResetCombo()
    {
        float currentComboCount = comboCount;
        yield return new WaitForSeconds(comboResetTime);
        // Resets only if no hit arrived during the wait. For example, hits at 0 s and 1 s with a 2
        // s window: the first timer sees 2 instead of 1 and does nothing, and the second clears at
        // 3 s.
        if (currentComboCount == comboCount)
        {
            comboCount = 0;
            scriptManagerScript.ballManagerScript.scoreMultiplier = 1.0f;
            comboText.text = string.Empty;
            goodSeasoningEnabled = false;
        }
    }


    public void checkTriggerCondition(GameObject targetObject, bool mustPlay)
    {
        // In the tutorial level, style text only advances the tutorial objective and never plays.
        if (Application.loadedLevelName == "00_Tutorial")
        {
            tutorialObj = GameObject.Find("TutorialSettings");
            if (tutorialObj != null)
            {
                tutorialObj.GetComponent<Tutorial_Logic>().completedTryCookWithTomatoObjective();
            }
        }
        //combo hits triggered an object animation
        else if (!disableStyleText || starAwardAnimation.Contains(targetObject) || targetObject == ingredientMasterObj/*ing or pw collision*/)
        {
            Debug.Log("trigger style text");
            //play the object animation
            bool isActivated = false;

            //Check if one of the animation is being play
            for (int i = 0; i < transform.childCount; i++)
            {
                // Any active child of this object counts as an animation in progress.
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    isActivated = true;
                }
            }

            if (!isActivated)
            {
                Debug.Log("target obj = " + targetObject);
                //decide the score to display
                if (targetObject == ingredientMasterObj)
                {
                    Debug.Log("ingredientMasterObj");
                    basicSettingsScript.UpdatePlayerScore(ingredientMasterScore);
                    scoreText.text = "+" + string.Format("{0:#,###0}", ingredientMasterScore);
                }
                else if (!starAwardAnimation.Contains(targetObject))
                {
                    Debug.Log("award");
                    basicSettingsScript.UpdatePlayerScore(styleTextScore);
                    scoreText.text = "+" + string.Format("{0:#,###0}", styleTextScore);
                }
                else if (targetObject == masterChefObj)
                {
                    // The previous branch takes every object outside starAwardAnimation, so this
                    // branch is reached only when masterChefObj is itself in that list.
                    Debug.Log("master chef");
                    basicSettingsScript.UpdatePlayerScore(recipeTextScore);
                    scoreText.text = "+" + string.Format("{0:#,###0}", recipeTextScore);
                }
                else if (starAwardAnimation.Contains(targetObject))
                {
                    Debug.Log("something else");
                    // A star award plays only once. Later requests skip playback and, if the game
                    // is already won, start the win popup instead.
                    if (hasTriggeredStarAwardAnimation)
                    {
                        if (scriptManagerScript.gameStatusScript.currentStatus == gameStatus.gameStatuses.won)
                        {
                            Debug.Log("count = 0");
                            scriptManagerScript.popupMenuScript.StartCoroutine(scriptManagerScript.popupMenuScript.delayedWinPopup());
                        }
                        return;
                    }
                    else
                    {
                        //enable the star animation
                        hasTriggeredStarAwardAnimation = true;
                    }


                }

                targetObject.SetActive(true);
                Animator[] childAnimationComponent = targetObject.GetComponentsInChildren<Animator>();

                List<float> childAnimationlengthList = new List<float>();
                for (int childAnimationIndex = 0; childAnimationIndex < childAnimationComponent.Length; childAnimationIndex++)
                {
                    // Uses the first clip of each child Animator. The target needs at least one
                    // Animator child, since Max over an empty list throws.
                    childAnimationlengthList.Add(childAnimationComponent[childAnimationIndex].GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length);
                }

                // Keeps the object active until its longest child clip ends, e.g. clips of 1.2 s
                // and 0.8 s give 1.2 s.
                StartCoroutine(deactivateOnPlayEnd(targetObject, childAnimationlengthList.Max(), true));

            }
            else
            {
                // Requests without mustPlay are dropped while another animation is showing.
                if (mustPlay)
                {
                    //add to playorder
                    playOrders.Add(targetObject);
                }
            }
        }
        else
        {
            Debug.Log("trigger style text {delay}");
            // Suppressed text still goes through the end-of-play step with no wait, so queued
            // items and the win popup are still processed.
            StartCoroutine(deactivateOnPlayEnd(targetObject, 0, false));
        }
    }

    //wait until the end of the animation before change the bool
    IEnumerator deactivateOnPlayEnd(GameObject targetObject, float waitTime, bool isActivated)
    {
        yield return new WaitForSeconds(waitTime);

        scoreText.text = string.Empty;
        // The finished object leaves the queue before the next queued object is tried.
        playOrders.Remove(targetObject);
        if (isActivated)
        {
            Debug.Log("activated");
            targetObject.SetActive(false);
        }

        if (playOrders.Count > 0)
        {
            Debug.Log("Play end");
            // The next queued object reuses this call's flag as mustPlay, so it is queued again if
            // the slot is still busy.
            checkTriggerCondition(playOrders[0].gameObject, isActivated);
        }
        else if (scriptManagerScript.gameStatusScript.currentStatus == gameStatus.gameStatuses.won)
        {
            //win popup after all the animation has play completely
            Debug.Log("count = 0");
            scriptManagerScript.popupMenuScript.StartCoroutine(scriptManagerScript.popupMenuScript.delayedWinPopup());
        }
        else
        {
            Debug.Log("unknown");
        }
    }
}
