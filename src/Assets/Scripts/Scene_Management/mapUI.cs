/*
 * Drives the map scene's UI: it puts a button on each level placeholder, scrolls the map to the
 * player's current level, shows hearts and currency, and queues popups at startup. Start wires up
 * objects found by name, with "Managers" supplying the player manager, timer manager, daily reward
 * timer and ad manager. The scene's script controller must call applyProperties to build the
 * buttons and position the map. Progress values come from PlayerPrefs keys such as
 * MainLevelUnlocked and MainLevelAvailable. Popups are queued by setupPopupSequences and shown one
 * per checkPopupSequences call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapUI : MonoBehaviour {

    public int levelUnlocked;
    public int numOfEventGiftBoxes;
    public bool enableDifficulty;
    public bool lockScroll;
    public string notes;
    public GameObject noticeButtonParent;
    public GameObject giftBoxPage;
    public GameObject eggGiftPage;
    public GameObject eventGiftNotificationButton;
    public GameObject dailyGiftNotificationButton;
    public mapSceneGiftPopup giftPopupComponent;
    public GameObject characterPage;
    public GameObject galleryPage;
    public GameObject characterIcon;

    // Camera & Scripts
    private mapSceneScriptController scriptControllerScript;

    // UI
    public GameObject mapInfoPopup;
    public GameObject levelTextObj;
    public Text extraHeartText;

    /// <summary>
    /// applyProperties overwrites minHeight with the lowest map Y from the reposition script and
    /// uses it as the clamp there.
    /// </summary>
    public float maxHeight;
    public float minHeight;
    public float iPhoneXMaxHeight;
    public float iPhoneXMinHeight;

    private GameObject cameraObj;
    private Camera cameraScript;

    // Managers
    private GameObject managerObj;
    public GameObject buttonManager;
    public mapButtons mapButtonComponent;

    // Spawning
    public GameObject levelButtonParent;
    public GameObject buttonPrefab;
    public List<GameObject> spriteObj = new List<GameObject>();
    public List<GameObject> buttonList = new List<GameObject>();

    private jsonProgression jsonProgressionScript;

    public playerManager playerManagerScript;
    public StorePopup storeComponent;
    public RefillHeartPopup refillHeartComponent;

    public int numOfPopupEnabled;
    public sfxController sfxScript;

    // Heart Icons
    public List<Image> heartsIcons = new List<Image>();

    public bool enterLevelScene;
    GameObject loadScreenObject;
    public loadScreen loadScreenComponent;

    private GameObject adManagerObj;
    public AdManager adManagerComponent;

    private GameObject deviceCheckObj;
    private DeviceCheck deviceCheckComponent;
    public GameObject woodenIndicator;

    #region Sub Menus
    // Menu
    public GameObject menuPopup;
    public GameObject menuBaseBg;

    // Credit
    public GameObject creditPopup;
    public GameObject creditBaseBg;

    // Store
    public GameObject storePopup;
    public GameObject storeBaseBg;

    // Character
    public GameObject characterPopup;

    // Achievement
    public GameObject achievementPopup;

    // Starter Pack
    public GameObject starterPackPopup;

    // Review
    public mapScenePlayerReviewPopup reviewComponent;

    // DailyGift
    public mapSceneDailyGiftPopup dailyGiftPopupComponent;

    // Event Gift
    public mapSceneEventGiftPopup eventGiftPopupComponent;

    // Special Pack
    public mapSceneSpecialPackPopup specialPackPopupComponent;
    #endregion

    // Popup Handling
    private float newYPos;
    /// <summary>
    /// Set by setupPopupSequences and used up one at a time by checkPopupSequences.
    /// </summary>
    private bool enablePopupSequences;
    private bool enableFreeGiftPopup;
    private bool enableEventGiftPopup;
    private bool enableReviewPopup;
    private bool enableStarterPackPopup;

    /// <summary>
    /// Uniform scale given to the main popups by adjustPopupSize on iPad and on Android tablets.
    /// </summary>
    private float iPadUiScale = 0.75f;
    private float androidUiScale = 0.9f;

    public Text currencyText;
    private int targetLevel;
    private Camera mainCamera;

    // Responsive UI
    private float sizeDifferences;
    /// <summary>
    /// sizeDifferences is written only by rescaleObjects.
    /// </summary>
    private float targetLength;

    /// <summary>
    /// Expects a "Managers" object carrying playerManager, TimerManager and dailyRewardTimer;
    /// GetComponent is called on it without a null check.
    /// </summary>
    void Start()
    {
        managerObj = GameObject.Find("Managers");
        loadScreenObject = GameObject.Find("FadeSprite");
        if (loadScreenObject != null)
            loadScreenComponent = loadScreenObject.GetComponent<loadScreen>();

        playerManagerScript = managerObj.GetComponent<playerManager>();

        // Check player daily login status
        managerObj.GetComponent<TimerManager>().enableTimeCountdown = true;
        // dailyRewardTimer writes this key; a value of 1 means a reward is waiting, so the
        // notification button animates.
        if (PlayerPrefs.GetInt("dailyRewardAvailability") == 1)
        {
            dailyGiftPopupComponent.triggerNotificationBtnAnime(true);
        } else
        {
            dailyGiftPopupComponent.triggerNotificationBtnAnime(false);
        }

        // Hands this scene's popup to the timer on Managers so the timer can refresh it when the
        // countdown ends.
        GameObject.Find("Managers").GetComponent<dailyRewardTimer>().dailyGiftPopupComponent = dailyGiftPopupComponent;

        // Check Event Gift
        eventGiftPopupComponent.receivedFirstEventGift();
        eventGiftPopupComponent.checkEnableCondition();

        // Hide unecessary UI until level 2 is unlocked
        if (PlayerPrefs.GetInt("MainLevelUnlocked") < 2)
        {
            // With MainLevelUnlocked at 1 both pages hide; from 2 they stay as placed in the
            // scene, and the daily button below waits for 3.
            giftBoxPage.SetActive(false);
            eggGiftPage.SetActive(false);
        }

        // Daily Gift is unlocked from level 3
        if (PlayerPrefs.GetInt("MainLevelUnlocked") < 3)
        {
            dailyGiftNotificationButton.SetActive(false);
        }

        // The same Managers object as above, looked up a second time.
        adManagerObj = GameObject.Find("Managers");
        if (adManagerObj != null)
            adManagerComponent = adManagerObj.GetComponent<AdManager>();
    }

    /// <summary>
    /// Expects a "playerProgression" object; its jsonProgression is fetched before
    /// spawnLevelButtons reads stars from it.
    /// </summary>
    public void applyProperties(mapSceneScriptController scriptController)
    {
        scriptControllerScript = scriptController;
        mainCamera = Camera.main;
        deviceCheckObj = GameObject.Find("DeviceManager");
        if (deviceCheckObj != null)
        {
            deviceCheckComponent = deviceCheckObj.GetComponent<DeviceCheck>();
        }

        GameObject pps = GameObject.Find("playerProgression");
        jsonProgressionScript = pps.GetComponent<jsonProgression>();

        // Must come after the jsonProgressionScript assignment, because completed levels read
        // their stars from it.
        spawnLevelButtons();

        GameObject currentLevelButton;
        // Picks the lower of the unlocked and available levels as a 1-based index. Example:
        // unlocked 5 and available 3 give child index 2, the third placeholder.
        if (PlayerPrefs.GetInt("MainLevelUnlocked") <= PlayerPrefs.GetInt("MainLevelAvailable")) {
            currentLevelButton = levelButtonParent.transform.GetChild(PlayerPrefs.GetInt("MainLevelUnlocked") - 1).gameObject;
        }
        else
        {
            currentLevelButton = levelButtonParent.transform.GetChild(PlayerPrefs.GetInt("MainLevelAvailable") - 1).gameObject;
        }
        characterIcon.transform.position = currentLevelButton.transform.position;

        // The map is placed at the negated local y of the current button, so a higher level moves
        // the map further down.
        newYPos = -currentLevelButton.transform.localPosition.y;
        transform.position = new Vector2(0, newYPos);
        transform.position = new Vector2(0, newYPos);

        // Set mapCanvas min height
        minHeight = scriptControllerScript.mapSceneReScalePosScript.mapMinY();

        // Prevent mapCanvas from going lower than the mapMinHeight
        if (transform.position.y > minHeight)
        {
            // Caps y at minHeight, e.g. a computed y of 3 with minHeight 1 becomes 1.
            transform.position = new Vector2(transform.position.x, minHeight);
        }

        // Get relevant elements and values
        foreach (Transform levelObj in levelButtonParent.transform) {
            // Tests this map object's own name, not the child's. When it matches, each levelText
            // shows the child's name with the localized "Level" word removed.
            if (this.name.Contains("Level")) {
                string levelNumber = levelObj.gameObject.name.Replace("Level ", string.Empty);
                Debug.Log(levelObj);
                levelObj.transform.Find("levelText").gameObject.GetComponent<Text>().text = levelObj.gameObject.name.Replace(LocaleHelper.Instance.GetLocalizedValue("Level"), string.Empty);
            }
        }

        updateCurrencyText();
        updateHeartIcons();

        // A modelNumber can match at most one of these strings; with no DeviceManager the layout
        // stays unchanged.
        if (deviceCheckComponent != null)
        {
            if (deviceCheckComponent.modelNumber == "iPad")
            {
                readjustForIPad();
            }

            if (deviceCheckComponent.modelNumber == "iPhone X")
            {
                readjustForIPhoneX();
            }

            if (deviceCheckComponent.modelNumber == "androidTablet")
            {
                readjustForAndroidTablet();
            }

            if (deviceCheckComponent.modelNumber == "GT-I9060")
            {
                readjustForAndroidPhone();
            }
        }
    }

    #region Popup Sequences
    /// <summary>
    /// Sets the popup flags and then shows the first one. Nothing is queued until the character
    /// selection tutorial is complete.
    /// </summary>
    public void setupPopupSequences()
    {
        if (PlayerPrefs.GetInt("CompletedCharacterSelectionTutorial") == 1)
        {
            // Easter Starter Pack
            if (PlayerPrefs.GetInt("MainLevelUnlocked") == 8 && PlayerPrefs.GetInt("Show2018EasterStarterPack") == 0)
            {
                // The shown flag is set only when the pack is offered. A player who already owns
                // it and sits at exactly level 8 takes this branch on each call, so the other
                // popups are skipped.
                if (PlayerPrefs.GetInt("Obtained2018EasterStarterPack") == 0)
                {
                    enableStarterPackPopup = true;
                    PlayerPrefs.SetInt("Show2018EasterStarterPack", 1);
                }
            }
            else
            {
                // These three flags can all be set at once; checkPopupSequences shows them in its
                // own order.
                if (PlayerPrefs.GetInt("FreeGiftAvailable") == 1)
                {
                    enableFreeGiftPopup = true;
                }

                // Check for Event Gift
                if (PlayerPrefs.GetInt("EventGiftBoxes") > 0)
                {
                    enableEventGiftPopup = true;
                }

                // Check for review popup
                if (reviewComponent.checkReviewPopupConditions())
                {
                    enableReviewPopup = true;
                }
            }
        }

        checkPopupSequences();
    }

    /// <summary>
    /// Shows at most one popup per call, in the order event gift, free gift, review, starter pack,
    /// and clears that popup's flag. The next call shows the next one, and a call with none left
    /// clears enablePopupSequences.
    /// </summary>
    public void checkPopupSequences()
    {
        // Check for event Gift. Because Event Gift popups can occur multiple times
        if (enableEventGiftPopup)
        {
            eventGiftPopupComponent.activatePopup();
            enableEventGiftPopup = false;
        }
        // Check for Free gifts
        else if (enableFreeGiftPopup)
        {
            giftPopupComponent.autoTriggerFreeGiftPopup();
            enableFreeGiftPopup = false;
        }
        // Check for Review Trigger
        else if (enableReviewPopup)
        {
            reviewComponent.triggerPopup(true);
            enableReviewPopup = false;
        }
        // Check for Starter Pack
        else if (enableStarterPackPopup)
        {
            starterPackPopup.GetComponent<mapSceneSpecialPackPopup>().enablePopup();
            enableStarterPackPopup = false;
        } else
        {
            enablePopupSequences = false;
        }
    }
    #endregion

    // Update Heart Icons
    public void updateHeartIcons()
    {
        // Nothing is updated once enterLevelScene is set.
        if (enterLevelScene == false)
        {
            for (int i = 0; i < heartsIcons.Count; i++)
            {
                // Only alpha changes, so each icon keeps its colour. Example: with 3 lives and 5
                // icons, icons 0 to 2 are opaque and icons 3 and 4 are invisible.
                Image currentHeartIcon = heartsIcons[i].GetComponent<Image>();
                // Check if index value is less than current lives
                if (i < PlayerPrefs.GetInt("PlayerLives"))
                {
                    // Show Heart
                    currentHeartIcon.color = new Color(currentHeartIcon.color.r, currentHeartIcon.color.g, currentHeartIcon.color.b, 1f);

                }
                else
                {
                    // Hide Heart
                    currentHeartIcon.color = new Color(currentHeartIcon.color.r, currentHeartIcon.color.g, currentHeartIcon.color.b, 0f);
                }
            }

            if (PlayerPrefs.GetInt("PlayerLives") > (playerManagerScript.maxLives))
            {
                // Lives above maxLives are shown as text: 7 lives with a maximum of 5 show the
                // localized Extra_Lives followed by +2.
                int extraLives = (PlayerPrefs.GetInt("PlayerLives") - playerManagerScript.maxLives);
                extraHeartText.text = LocaleHelper.Instance.GetLocalizedValue("Extra_Lives") + " +" + extraLives;
            } else
            {
                extraHeartText.text = string.Empty;
            }
        }
    }

    public void updateCurrencyText()
    {
        int currencyValue = PlayerPrefs.GetInt("PlayerCurrency");
        // The pattern adds current-culture group separators and shows 0 for zero; 1234567 becomes
        // 1,234,567 in a culture that uses commas.
        currencyText.text = string.Format("{0:#,###0}", currencyValue).ToString();
    }

    #region Spawn Level Button
    /// <summary>
    /// Each child of levelButtonParent is a placeholder. Button i is created under child i-1 at its
    /// position, so the number of levels equals the number of children.
    /// </summary>
    void spawnLevelButtons() {
        Debug.Log("spawnLevelButton()");
        for (int levelCount = levelButtonParent.transform.childCount, i = 1; i <= levelCount; i++) {
            GameObject levelButton = Instantiate(buttonPrefab) as GameObject;
            levelButton.name = "Button " + i;
            levelButton.transform.SetParent(levelButtonParent.transform.GetChild(i - 1));
            levelButton.transform.position = levelButtonParent.transform.GetChild(i - 1).transform.position;
            levelButton.transform.Find("levelText").GetComponent<Text>().text = i.ToString();
            buttonList.Add(levelButton);
            // listen to button event
            Button tempButton = levelButton.GetComponent<Button>();
            // Each iteration gets its own copy for the lambda, because C# shares one loop variable
            // i across all iterations, and i would hold its final value when clicked. It also
            // hides the targetLevel field.
            int targetLevel = i;
            tempButton.onClick.AddListener(() => {
                buttonManager.GetComponent<mapButtons>().enableMapInfoPopup(targetLevel);
            });

            // Determine if level is accessible
            if (i > PlayerPrefs.GetInt("MainLevelUnlocked") || i > PlayerPrefs.GetInt("MainLevelAvailable"))
            {
                // A level is locked if it lies beyond either the unlocked level or the available
                // level, e.g. level 6 with 8 unlocked but 5 available.
                tempButton.interactable = false;
            } else if (i < PlayerPrefs.GetInt("MainLevelUnlocked"))
            {
                // Only levels below MainLevelUnlocked count as completed; the unlocked level
                // itself can be played but shows no stars.
                int starAward = jsonProgressionScript.getPlayerScore(i, "easy", true);
                if (starAward > 0)
                {
                    // The star count is 1-based, so 3 stars enables child 2 of starIcon; a score
                    // of 0 enables no stars.
                    levelButton.transform.Find("starIcon").transform.GetChild(starAward - 1).gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// The orthographic height is twice orthographicSize, and the width is that height times
    /// aspect, e.g. size 5 and aspect 0.5625 give 10 by 5.625 units.
    /// </summary>
    private float cameraWidth() {
        float height = 2f * mainCamera.orthographicSize;
        return height * mainCamera.aspect;
    }

    private float cameraHeight() {
        return 2f * mainCamera.GetComponent<Camera>().orthographicSize;
    }

    private void readjustForIPad() {
        Debug.Log("readjustForIPad");
        // Only the x scale changes; both backgrounds copy their y scale from the store background.
        menuBaseBg.transform.localScale = new Vector2(1.375f, storeBaseBg.transform.localScale.y);
        creditBaseBg.transform.localScale = new Vector2(1.375f, storeBaseBg.transform.localScale.y);

        adjustPopupSize(iPadUiScale);

        // Readjust noticeButton Position
        noticeButtonParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(noticeButtonParent.transform.position.x, -328f);
    }

    /// <summary>
    /// Applies the same scale on both axes to these four popups; the store popup is not among them.
    /// </summary>
    private void adjustPopupSize(float targetSize)
    {
        menuPopup.transform.localScale = new Vector2(targetSize, targetSize);
        creditPopup.transform.localScale = new Vector2(targetSize, targetSize);
        characterPopup.transform.localScale = new Vector2(targetSize, targetSize);
        achievementPopup.transform.localScale = new Vector2(targetSize, targetSize);
    }

    private void readjustForIPhoneX()
    {
        Debug.Log("readjustForIPhoneX");
        // x is taken from the world position, while the anchored y is set to a fixed value.
        woodenIndicator.GetComponent<RectTransform>().anchoredPosition = new Vector2(woodenIndicator.transform.position.x, -1663f);
    }

    private void readjustForAndroidTablet()
    {
        menuBaseBg.transform.localScale = new Vector2(.9f, storeBaseBg.transform.localScale.y);
        creditBaseBg.transform.localScale = new Vector2(0.9f, storeBaseBg.transform.localScale.y);

        adjustPopupSize(androidUiScale);

        noticeButtonParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(noticeButtonParent.transform.position.x, -122f);
    }

    private void readjustForAndroidPhone()
    {
        // Like the tablet path, but it only moves the notice buttons.
        noticeButtonParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(noticeButtonParent.transform.position.x, -75f);
    }

    /// <summary>
    /// Stores how many targetSize units fit into the camera's height or width, e.g. a height of 10
    /// with targetSize 8 gives 1.25. Nothing else changes.
    /// </summary>
    void rescaleObjects(float targetSize, bool scaleByWidth) {

        if (!scaleByWidth)
        {
            sizeDifferences = cameraHeight() / targetSize;
        }
        else
        {
            sizeDifferences = cameraWidth() / targetSize;
        }
    }

}
