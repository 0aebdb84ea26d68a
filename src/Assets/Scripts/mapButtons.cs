/*
 * Handles the map scene's button presses: toggling the menu, store and credit popups, showing a
 * level's info or difficulty popup, and starting a level. mapUiScript.numOfPopupEnabled is the
 * shared count of open popups. Opening paths run only when it is zero and increment it, and
 * closing paths decrement it, so every open must be paired with one close. Closing plays a quit
 * animation, and a coroutine deactivates the object once the controller's second clip has had time
 * to play. The cook button saves the difficulty, closes the info popup, and either enters the
 * level or offers a heart refill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class mapButtons : MonoBehaviour
{
    public bool enableLoseHeart = false;
    public GameObject DifficultySelectionPage;
    public GameObject MapInfoContainer;
    public GameObject MapInfoObjSpritesTexts;
    public GameObject MapInfoStartLength;
    public GameObject MapInfoEndLength;
    public Text infoCook;

    public JsonLoader jsonLoaderScript;
    public jsonProgression progressionScript;
    public mapUI mapUiScript;

    public List<GameObject> SpritesTexts = new List<GameObject>();
    public List<GameObject> ingredientObj = new List<GameObject>();
    public List<Image> ingredientImage = new List<Image>();
    public List<Text> ingredientText = new List<Text>();

    /// <summary>
    /// Animator object of the menu or store popup currently open, or null; the back key uses it to
    /// pick which toggle to call.
    /// </summary>
    public GameObject enabledPopup;

    public MapSceneFinder objectFinder;
    public Animator dimBackgroundAnimator;
    public Image dimBackgroundImage;
    

    private sfxController sfxScript;

    public GameObject menuCanvas;
    public StorePopup storeComponent;
    public Animator menuAnimator;
    private bool menuButtonEnabled = false;
    private bool triggerMenuClose = false;

    public GameObject storeCanvas;
    public Animator storeAnimator;
    public Animator storePageDimBg;
    private bool storeButtonEnabled = false;
    private bool triggerStoreClose = false;
    public GameObject creditPageObj;
    public Animator creditPageAnimator;
    public Animator creditPageDimBg;

    public Animator[] storeLoopAnimator;

    public GameObject refillHeartCanvas;
    public RefillHeartPopup refillHeartComponent;

    public Text level;
    public Text levelText;

    /// <summary>
    /// Count of objective slots filled by assignSpritesTexts; positionSpritesTexts adds one to it,
    /// so it must be reset to zero before each popup fill.
    /// </summary>
    private int numOfObjectives = 0;

    /// <summary>
    /// Level chosen in enableMapInfoPopup, used later by the cook button for analytics and
    /// progression.
    /// </summary>
    private int targetLevel = 0;

    private float MapInfoStartLengthPos;
    private float distance;
    private float lengthPerSession;
    private float newPosX;

    // Start is called before the first frame update
    void Start()
    {
        // Cached here because every button method plays sounds through it, so these methods rely
        // on Start having run first.
        sfxScript = mapUiScript.sfxScript;
    }

    /// <summary>
    /// 
    /// back key function
    /// 
    /// </summary>
    public void deactivateButton()
    {
        // The stored popup's name picks its toggle, and calling a toggle while its popup is open
        // closes it; the refill heart name and any other name are ignored.
        if (enabledPopup != null)
        {
            switch (enabledPopup.name)
            {
                case "MenuContainer":
                    menuButton();
                    break;
                case "StoreContainer":
                    storeButton();
                    break;
                case "C_RefillHeart":
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 
    /// menu functions
    /// 
    /// </summary>
    public void menuButton()
    {
        if (menuCanvas.activeSelf == false)
        {                           
            // Opens only when no other popup is counted open; otherwise the press does nothing.
            if (mapUiScript.numOfPopupEnabled == 0)
            {
                if (menuCanvas.GetComponent<mapSceneMenuPopup>() != null)
                {
                    menuCanvas.SetActive(true);

                    sfxScript.playSound("MenuClose", false);

                    menuAnimator.Play("MenuEnter");

                    menuCanvas.GetComponent<mapSceneMenuPopup>().enablePopup(true);

                    enabledPopup = menuAnimator.gameObject;

                    mapUiScript.numOfPopupEnabled++;

                    // Marks the menu as opened by this method, so the next press takes the close
                    // branch.
                    triggerMenuClose = true;
                }
                else
                {
                    Debug.Log("unable to find mapSceneMenuPopup component");
                }
            }
        }
        else
        {
            if (triggerMenuClose)
            {
                if (menuCanvas.GetComponent<mapSceneMenuPopup>() != null)
                {
                    triggerMenuClose = false;

                    sfxScript.playSound("MenuClose", false);

                    menuAnimator.Play("MenuQuit");

                    menuCanvas.GetComponent<mapSceneMenuPopup>().enablePopup(false);

                    // Deactivating the canvas at once would cut the quit animation short, so the
                    // canvas is turned off only after the length of the controller's second clip.
                    StartCoroutine(triggerMenuAnimator(false, menuAnimator.runtimeAnimatorController.animationClips[1].length));

                    enabledPopup = null;

                    mapUiScript.numOfPopupEnabled--;
                }
                else
                {
                    Debug.Log("unable to find mapSceneMenuPopup component");

                }
            }
        }
    }

    IEnumerator triggerMenuAnimator(bool triggerOn, float waitTime)
    {
        yield return new WaitForSeconds(waitTime); // in sec

        if (triggerOn == false)
        {
            menuCanvas.SetActive(false);
        }

    }

    /// <summary>
    /// 
    /// store functions
    /// 
    /// </summary>
    public void storeButton() // trigger store popup
    {
        if (storeCanvas.activeSelf == false)
        {         
            if (mapUiScript.numOfPopupEnabled == 0)
            {

                Debug.Log("trigger animation enter");
                storeCanvas.SetActive(true);
                // Set on open; the close branch reads it to choose between cutting purchase
                // feedbacks short and calling leaveScene.
                storeComponent.inAction = true;

                sfxScript.playSound("MenuClose", false);

                storeAnimator.GetComponent<Animator>().Play("StoreEnter");
                storePageDimBg.Play("map_background_fade_in");

                // With zero delay, the looping store animators are switched on at the coroutine's
                // next step rather than after a wait.
                StartCoroutine(triggerStoreAnimator(true, 0.0f));

                enabledPopup = storeAnimator.gameObject;

                mapUiScript.numOfPopupEnabled++;

                triggerStoreClose = true;
            }
            else
            {
                Debug.Log("not ready to trigger store popup");
            }
        }
        else
        {
            if (triggerStoreClose) 
            {
                // Runs before the store closes, so the event gift popup can check whether it
                // should show.
                mapUiScript.eventGiftPopupComponent.checkEnableCondition();

                if (storeComponent.inAction)
                {
                    storeComponent.immediatelyDisablePurchaseCoinsFeedbacks();
                }
                else
                {
                    storeComponent.leaveScene();
                }
                
                triggerStoreClose = false;

                sfxScript.playSound("MenuClose", false);

                storeAnimator.GetComponent<Animator>().Play("StoreQuit");
                storePageDimBg.Play("map_background_fade_out");

                // Same delayed shutdown as the menu: loop animators and the store canvas turn off
                // after the second clip's length.
                StartCoroutine(triggerStoreAnimator(false, storeAnimator.GetComponent<Animator>().runtimeAnimatorController.animationClips[1].length));

                enabledPopup = null;

                mapUiScript.numOfPopupEnabled--;

            }
        }
    }
     
    /// <summary>
    /// credit page popup function
    /// </summary>
    public void creditPage(bool triggerOn)
    {
        if (creditPageObj.activeSelf == false)
        {
            creditPageObj.SetActive(true);

            sfxScript.playSound("MenuClose", false);

            creditPageAnimator.Play("MenuEnter");

            creditPageDimBg.Play("map_background_fade_in");

            mapUiScript.numOfPopupEnabled++;

            // Counter trace: with the menu open the count is 1, opening credits makes it 2, and
            // this call takes the menu's close branch back to 1. If the menu was not open, the
            // nonzero count stops menuButton from opening it.
            menuButton();

            Debug.Log("yes");

        }
        else
        {
            sfxScript.playSound("MenuClose", false);

            creditPageAnimator.Play("MenuQuit");
            creditPageDimBg.Play("map_background_fade_out");

            mapUiScript.numOfPopupEnabled--;

            Debug.Log("Hey = " + creditPageAnimator.runtimeAnimatorController.animationClips[1].name);

            // Hides the credit object after the length of its controller's second clip.
            StartCoroutine(disableObject(creditPageObj, creditPageAnimator.runtimeAnimatorController.animationClips[1].length));

            Debug.Log("no");
        }
    }

    /// <summary>
    /// After the wait, sets each non-null loop animator's enabled flag to triggerOn; on false it
    /// also hides the store canvas.
    /// </summary>
    IEnumerator triggerStoreAnimator(bool triggerOn, float waitTime)
    {
        yield return new WaitForSeconds(waitTime); // in sec

        foreach (Animator storeLoopAnimatorSub in storeLoopAnimator)
        {
            if (storeLoopAnimatorSub != null)
            {
                storeLoopAnimatorSub.enabled = triggerOn;
            }
        }

        if (triggerOn == false)
        {
            storeCanvas.SetActive(false);
        }
    }

    public void refillHeartPopup()
    {
        // The heart refill popup opens only while the store canvas is inactive.
        if (storeCanvas.activeSelf == false)
        {
            mapUiScript.refillHeartComponent.triggerPopup(true);
        }
    }

    public void enableMapInfoPopup(int levelInt)
    {
        if (mapUiScript.numOfPopupEnabled == 0)
        {
            // The level label is localized once and kept on later opens.
            if (string.IsNullOrEmpty(level.text))
            {
                level.text = LocaleHelper.Instance.GetLocalizedValue("Level");
            }

            infoCook.text = LocaleHelper.Instance.GetLocalizedValue("Cook");

            mapUiScript.numOfPopupEnabled++;

            numOfObjectives = 0;
            dimBackgroundImage.enabled = true;
            dimBackgroundAnimator.Play("map_background_fade_in");

            sfxScript.playSound("MenuClose", false);

            targetLevel = levelInt;

            // Replays of unlocked levels go to difficulty selection when that feature is on. With
            // MainLevelUnlocked 5, level 3 opens the difficulty page, while level 5 opens the info
            // panel.
            if (PlayerPrefs.GetInt("MainLevelUnlocked") > levelInt && mapUiScript.enableDifficulty)
            {
                enableDifficultySelectionPopup();
            }
            else
            {
                MapInfoContainer.SetActive(true);
                levelText.text = levelInt.ToString();

                // Objectives map object keys to required counts. The same dictionary drives sprite
                // assignment and then layout, and that order matters because layout reads
                // numOfObjectives.
                Dictionary<string, int> objectives = jsonLoaderScript.getData("objective", levelInt);

                assignSpritesTexts(objectives);
                positionSpritesTexts(objectives);
            }
        }
    }

    private void enableDifficultySelectionPopup()
    {
        DifficultySelectionPage.SetActive(true);
    }

    private void disableDifficultySelectionPopup()
    {
        DifficultySelectionPage.SetActive(false);
    }

    /// <summary>
    /// Decrements the popup count with no check, so it must follow one successful
    /// enableMapInfoPopup. It hides the difficulty page whichever panel was showing.
    /// </summary>
    public void mapInfoCloseButton() // back button
    {
        dimBackgroundImage.enabled = false;
        dimBackgroundAnimator.Play("map_background_fade_out");

        MapInfoContainer.SetActive(false);

        disableDifficultySelectionPopup();

        sfxScript.playSound("MenuClose", false);

        mapUiScript.numOfPopupEnabled--;
    }

    IEnumerator disableObject(GameObject targetObj, float delaySec)
    {
        yield return new WaitForSeconds(delaySec); // in sec
        targetObj.SetActive(false);
    }

    public void assignSpritesTexts(Dictionary<string, int> objDict)
    {
        Debug.Log("objDict = " + objDict.Count);

        // Always fills five slots, so ingredientImage and ingredientText need at least five
        // entries; objectives past the fifth are not shown.
        for (int k = 0; k < 5; k++)
        {
            if (k < objDict.Count)
            {
                // The key names a prefab whose objProperties objectName picks the shadowed sprite.
                // Keys and values are read by position through ElementAt, so slot order follows
                // the dictionary's enumeration order.
                GameObject preRes = Resources.Load<GameObject>("Prefabs/50_GameObj/" + objDict.Keys.ElementAt(k));
                string targetObjectName = preRes.GetComponent<objProperties>().objectName;

                ingredientImage[k].sprite = Resources.Load<Sprite>("Graphics/IngredientShadowedSprites/" + targetObjectName);
                ingredientImage[k].color = new Color(ingredientImage[k].color.r, ingredientImage[k].color.g, ingredientImage[k].color.b, 1);
                ingredientImage[k].SetNativeSize();
                ingredientText[k].text = objDict.Values.ElementAt(k).ToString();

                numOfObjectives++;
            }
            else
            {
                // An unused slot keeps its sprite but is made fully transparent, and its count
                // text is cleared.
                ingredientImage[k].color = new Color(ingredientImage[k].color.r, ingredientImage[k].color.g, ingredientImage[k].color.b, 0);
                ingredientText[k].text = string.Empty;
            }
        }
    }

    public void positionSpritesTexts(Dictionary<string, int> objDict)
    {
        MapInfoStartLengthPos = MapInfoStartLength.GetComponent<RectTransform>().anchoredPosition.x;

        // The distance is measured between the two anchored positions, not only along x, while
        // placement below steps along x only.
        distance = Vector2.Distance(MapInfoEndLength.GetComponent<RectTransform>().anchoredPosition,
            MapInfoStartLength.GetComponent<RectTransform>().anchoredPosition);

        // n objectives need n+1 gaps between the start and end markers. Example: distance 400 with
        // 3 objectives gives 4 gaps of 100, placing items at start+100, start+200 and start+300.
        numOfObjectives = numOfObjectives + 1;

        lengthPerSession = distance / numOfObjectives;

        // The bound removes the extra one, so only filled slots move; each gets y 0 and scale 1.
        for (int k = 0; k < numOfObjectives - 1; k++)
        {
            if (ingredientImage[k] != null && ingredientText != null)
            {
                newPosX = MapInfoStartLengthPos + (k + 1) * lengthPerSession;

                ingredientObj[k].GetComponent<RectTransform>().anchoredPosition = new Vector2(newPosX, 0);

                ingredientObj[k].GetComponent<RectTransform>().localScale = new Vector2(1, 1);

            }
        }
    }

    public void mapInfoCookButton(string difficulty)
    {
        GameObject progressionObj = GameObject.Find("playerProgression");
        jsonProgression progression = progressionObj.GetComponent<jsonProgression>();

        playerManager comp = GameObject.Find("Managers").GetComponent<playerManager>();

        // Any unrecognised difficulty string is logged and saved as easy.
        if (difficulty == "easy")
        {
            PlayerPrefs.SetString("LastPlayedLevelDifficulty", "easy");
        }
        else if (difficulty == "normal")
        {
            PlayerPrefs.SetString("LastPlayedLevelDifficulty", "normal");
        }
        else if (difficulty == "hard")
        {
            PlayerPrefs.SetString("LastPlayedLevelDifficulty", "hard");
        }
        else
        {
            Debug.Log("mapInfoCookButton: ERROR");
            PlayerPrefs.SetString("LastPlayedLevelDifficulty", "easy");
        }

        // Closes the info popup first, releasing its popup count before either branch runs.
        mapInfoCloseButton();

        // When hasMinLives returns false, the level start path runs; when it returns true, the
        // heart refill popup is offered instead.
        if (comp.hasMinLives() == false)
        {
            GAHelper.GAHelperInstance.logEvent("Progression", "Games per level", "Level " + targetLevel, 0);

            // The countdown flag on the TimerManager is turned off before the level starts.
            GameObject.Find("Managers").GetComponent<TimerManager>().enableTimeCountdown = false;

            // Only with enableLoseHeart does starting a level cost one heart and set mapUI's
            // enterLevelScene flag.
            if (enableLoseHeart)
            {
                comp.adjustPlayerHearts(-1, false);

                mapUiScript.enterLevelScene = true;
            }

            // Progression is updated for targetLevel whether or not a heart was taken.
            progression.updateJsonProgress(true, targetLevel, false);
        }
        else
        {
            Debug.Log("out of lives, transfer store page");

            refillHeartPopup();
        }
    }
}
