/*
 * Runs the map scene's gift popup, which shows either a free timed gift box or a premium egg
 * bought with currency. Update drives the free gift's cooldown: while a free gift is waiting, the
 * PlayerPrefs target time keeps being pushed ahead, and once a gift is opened by hand that target
 * stays fixed until it passes. Then the cycle index advances and the gift becomes available again.
 * Opening a gift plays an animation, grants a reward and schedules the result screen through
 * coroutines. Every object shown through objectList is tracked in activeObjectList, so
 * disablePopup can hide all of them at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapSceneGiftPopup : MonoBehaviour
{
    public int freeGiftWaitTime;
    public Sprite[] drawableSkins;
    public string notes;
    public bool firstDrawAvailability;
    /// <summary>
    /// Weights rather than percentages: getRandomItem draws a number from 0 up to their sum, so
    /// changing one weight shifts the odds of all three outcomes.
    /// </summary>
    public int characterChance = 10;
    public int coinChance = 35;
    public int heartChance = 55;

    public int randomMinGold = 100;
    public int randomMaxGold = 300;
    public int characterSkinPrice = 50;

    public mapUI mapScript;
    public GameObject background;
    public GameObject giftPanel;
    //USER OPTIONS
    public GameObject giftOpen;
    public Text open;
    public GameObject giftClose;
    public GameObject giftExtraGift;
    public Text extraGift;
    public GameObject giftSelect;
    public Text select;
    public GameObject giftSpeechBox;
    string speechText;
    public Text giftTimerText;
    public Text notificationTimeText;

    //TREASURE OBJECTS
    public GameObject giftGrow;
    public GameObject giftCoin;
    public GameObject giftCharacter;
    public GameObject giftBox;
    public GameObject giftBoxExclamationMark;
    public GameObject giftEgg;
    public GameObject giftEggExclamationMark;
    /// <summary>
    /// Set by adjustPopupContents and read later by openGift, spawnGift and unwrapPackageAnimation,
    /// so the popup must be shown before a gift is opened.
    /// </summary>
    bool isPremiumGift;
    public GameObject giftHeart;
    public GameObject giftPriceTag;
    public Text giftPriceText;

    [HideInInspector]
    jsonProgression playerProgressScript;
    playerManager playerManagerScript;

    //LINK SCRIPTS
    public mapUI mapUiScript;
    AdManager adManagerScript;
    sfxController sfxScript;
    mapButtons mapButtonScript;

    //TUTORIAL
    public MapScene_Tutorial mapSceneTutorialComponent;

    //FREE GIFT AVAILABILITY
    string freeGiftAvailability = "FreeGiftAvailable";
    string videoAvailability = "VideoAvailable";

    //TIMER
    public List<float> giftCycleInMinutes = new List<float>();
    private float videoResetMinute = 0.2f;
    string videoTargetDateTimeSaveKey = "videoTargetDateTimeSaveKey";
    string videoCountdownText = "Next gift in ";
    public bool updateFreeVideoTimer = false;

    //colors
    public Color defaultColor;
    public Color grayColor;

    //animations
    string fadeInAnimationName = "map_background_fade_in";
    string fadeOutAnimationName = "map_background_fade_out";

    float skinScaleMultiplier = 3.0f;
    public int giftTimeCycle;
    
    GameObject managerObj;
    JsonAchievement jsonAchievementComponent;
    float timeInHr;
    System.DateTime targetTime;
    System.DateTime startCountingTime;

    public int timeHour;
    public int timeMinute;
    public int timeSecond;

    bool setLanguage = false;

    /// <summary>
    /// Every object activated through objectList(true, ...); disablePopup deactivates and clears
    /// them all, so anything shown another way survives closing the popup.
    /// </summary>
    public List<GameObject> activeObjectList = new List<GameObject>();
    Color visableColor = new Color(1, 1, 1, 1);
    Sprite eggSkinSprite;
    /// <summary>
    /// One of "character", "coins" or "heart", written by getRandomItem and read by spawnGift to
    /// choose which result graphics to fill in.
    /// </summary>
    string selectedGift;
    /// <summary>
    /// Amount shown in the coin result text; on the first draw it briefly holds the new balance
    /// before being reset to the displayed reward.
    /// </summary>
    float totalGold;

    /// <summary>
    /// Runs before Start, so the saved target time and cycle index exist before Start parses them.
    /// </summary>
    void Awake()
    {
        if (!PlayerPrefs.HasKey(videoTargetDateTimeSaveKey))
        {
            // On first launch the target is the current moment, so it has passed by the next
            // Update and the first free gift becomes available straight away.
            PlayerPrefs.SetString(videoTargetDateTimeSaveKey, System.DateTime.Now.ToString());
        }
        else
        {
            firstInitCountingTimer();
        }
        if (!PlayerPrefs.HasKey("FreeGiftTimeCycle"))
        {
            PlayerPrefs.SetInt("FreeGiftTimeCycle", 0);
        }
        // Restores the cycle position across sessions; the default of 0 selects the first entry of
        // giftCycleInMinutes.
        giftTimeCycle = PlayerPrefs.GetInt("FreeGiftTimeCycle");
    }

    void Start()
    {
        managerObj = GameObject.Find("Managers");
        jsonAchievementComponent = managerObj.GetComponent<JsonAchievement>();

        playerProgressScript = GameObject.Find("playerProgression").GetComponent<jsonProgression>();
        playerManagerScript = managerObj.GetComponent<playerManager>();
        // Reuses mapUI's sound controller instead of looking one up.
        sfxScript = mapScript.sfxScript;

        string tempTargetTime = PlayerPrefs.GetString(videoTargetDateTimeSaveKey, System.DateTime.Now.ToString());
        targetTime = System.DateTime.Parse(tempTargetTime);

        // Updates the egg's exclamation mark and page colour only after the egg tutorial flag is
        // set.
        if (PlayerPrefs.GetInt("CompletedEggGiftTutorial") == 1)
            hasEnoughCurrencyToBuySkin();
        checkExclamationMarkImage();   

        getFreeGiftTimer();
    }

    private void getFreeGiftTimer()
    {
        // Each pass overwrites timeInHr, so it ends holding the last cycle's length in hours, for
        // example 120 minutes gives 2.
        foreach (float cycleMinutes in giftCycleInMinutes)
        {
            timeInHr = cycleMinutes / 60;
        }
    }

    /// <summary>
    /// Handles three states: a gift is waiting, the cooldown has just ended, or the cooldown is
    /// still running.
    /// </summary>
    void Update()
    {   
        if (PlayerPrefs.GetInt(freeGiftAvailability) == 1)
        {   
            // While a gift is unopened the target is reset every frame to now plus the current
            // cycle, so the countdown really starts only once openGift clears the flag.
            PlayerPrefs.SetString(videoTargetDateTimeSaveKey, System.DateTime.Now.AddMinutes(giftCycleInMinutes[giftTimeCycle]).ToString());
            targetTime = System.DateTime.Parse(PlayerPrefs.GetString(videoTargetDateTimeSaveKey));
            if (!(giftBoxExclamationMark.activeSelf) && PlayerPrefs.GetInt("CompletedCharacterSelectionTutorial") == 1)
            {
                switchColor(mapUiScript.giftBoxPage, true);
                giftBoxExclamationMark.SetActive(true);
            }
        }
        else if (hasReachedTargetTime())
        {
            // The cycle advances before the flags are raised, so the next cooldown uses the
            // following entry of giftCycleInMinutes.
            switchToNextTimeCycle();
            switchColor(mapUiScript.giftBoxPage, true);
            notificationTimeText.text = string.Empty;
            PlayerPrefs.SetInt(freeGiftAvailability, 1);
            PlayerPrefs.SetInt(videoAvailability, 1);
            objectList(false,giftTimerText.gameObject);
            updateFreeVideoTimer = false;
        }
        else
        {
            switchColor(mapUiScript.giftBoxPage, false);
            // Keeps the map's notification label counting down even while the popup is closed.
            notificationTimeText.text = timeCountingString(true);
        }

        // Set only while the popup is open with its buttons, so the in-popup timer label updates
        // only then.
        if(updateFreeVideoTimer) 
        {
            if(PlayerPrefs.GetInt(freeGiftAvailability) == 1) {
                return;
            }

            if (hasReachedTargetTime())
            {
                return;
            }
            switchColor(mapUiScript.giftBoxPage, false); 
            giftTimerText.text = LocaleHelper.Instance.GetLocalizedValue("Next_gift_in") + " " + timeCountingString(true);
        }
    }

    /// <summary>
    /// Clamps at the last index: with three entries, a cycle of 2 stays 2 and the longest cooldown
    /// repeats from then on.
    /// </summary>
    void switchToNextTimeCycle()
    {
        giftTimeCycle++;
        if (giftTimeCycle >= giftCycleInMinutes.Count)
            giftTimeCycle = giftCycleInMinutes.Count - 1;

        PlayerPrefs.SetInt("FreeGiftTimeCycle", giftTimeCycle);
    }

    //INITIATE COUNTDOWN FOR FREE GIFT. PLAYERPREF IS USED SO THAT IT REMAINS ACTIVE WHEN GAME IS PAUSED
    public void firstInitCountingTimer()
    {
  
        // Reads the stored target and writes the same value back, so the saved cooldown carries
        // across restarts unchanged.
        startCountingTime = System.DateTime.Now;
        targetTime = System.DateTime.Parse(PlayerPrefs.GetString(videoTargetDateTimeSaveKey));
        PlayerPrefs.SetString(videoTargetDateTimeSaveKey, targetTime.ToString());
    }

    // FETCHER FUNCTION FOR RETRIEVING THE VALUES
    public string timeCountingString(bool numFormat)
    {
        // Hours, Minutes and Seconds are the TimeSpan components, not totals, so a gap of 1 day 2
        // hours reads as 02:..., and a past target gives negative parts.
        System.TimeSpan diff = targetTime.Subtract(System.DateTime.Now);

        timeHour = diff.Hours;
        timeMinute = diff.Minutes;
        timeSecond = diff.Seconds;

    //  SET A VARIABLE TO STRING.EMPTY; SINCE WE WANT TO COMBINE THE VALUES OF TIMEHOUR AND TIMEMINUTE AND TIMESECOND INTO ONE STRING
        string giftTimer = string.Empty;

        //  CHECK WHETHER NUMFORMAT IS ENABLED IN THE FUNCTION.
        if (numFormat)
        {
            // NUMBER FORMAT (eg 02:00:00 - above 00:00:00)
            giftTimer = string.Format("{0:D2}:{1:D2}:{2:D2}", diff.Hours, diff.Minutes, diff.Seconds);
        }
        //  CHECK WHETHER TIMEHOUR AND TIMEMINUTE ARE LESS THAN 1
        //  ADD <1MIN INTO THE STRING VARIABLE
        else if (timeHour < 1 && timeMinute < 1)
            giftTimer += "<1 min";
        else
        {
            //  CHECK WHETHER TIMEHOUR IS GREATER THAN 0; IF YES, ADD THE VALUE AND "HR" INTO THE STRING VARIABLE
            if (timeHour > 0)
                giftTimer += timeHour + " hr ";
            //  CHECK WHETHER TIMEMINUTE IS GREATER THAN 0; IF YES, ADD THE VALUE AND "MIN" INTO THE STRING VARIABLE
            if (timeMinute > 0)
                giftTimer += timeMinute + " min";
        }
        return giftTimer;
    }

    //  BOOL CHECKER; FOR CHECKING WHETHER CURRENT TIME & DATE HAS REACHED TARGET TIME & DATE
    public bool hasReachedTargetTime()
    {
        bool targetTimeReached = false;

        // Strictly negative: the target counts as reached only once it lies in the past, not at
        // the exact same second.
        if (targetTime.Subtract(System.DateTime.Now).TotalSeconds < 0)
            targetTimeReached = true;

        //RETURN BOOL VALUE
        return targetTimeReached;
    }

    /// <summary>
    /// Fills the button labels from LocaleHelper only on the first call, then opens the popup with
    /// its buttons shown.
    /// </summary>
    public void autoTriggerFreeGiftPopup()
    {
        if (!setLanguage)
        {
            setLanguage = true;
            open.text = LocaleHelper.Instance.GetLocalizedValue("Open");
            select.text = LocaleHelper.Instance.GetLocalizedValue("Select");
            extraGift.text = LocaleHelper.Instance.GetLocalizedValue("Extra_gift");
        }
        showFreeGiftPopup(false);
    }

    /// <summary>
    /// With disableButtons false the player is browsing: the close button is shown and the timer
    /// label updates. With true a gift is about to be opened by code, so no buttons appear.
    /// </summary>
    public void showFreeGiftPopup(bool disableButtons)
    {
        if (!setLanguage)
        {
            setLanguage = true;
            open.text = LocaleHelper.Instance.GetLocalizedValue("Open");
            select.text = LocaleHelper.Instance.GetLocalizedValue("Select");
            extraGift.text = LocaleHelper.Instance.GetLocalizedValue("Extra_gift");
        }
        sfxScript.playSound("MenuClose", false);
        if (!disableButtons)
        {
            updateFreeVideoTimer = true;
            mapScript.lockScroll = true;
            // Counts open popups on mapUI; resetPopup later sets it straight back to zero instead
            // of decrementing it.
            mapScript.numOfPopupEnabled++;
            objectList(true, background);
            giftPanel.GetComponent<Animator>().Play(fadeInAnimationName);
            giftPanel.GetComponent<Image>().enabled = true;
            objectList(true, giftClose);
            adjustPopupContents(false, false);
        }
        else { // Do not display buttons when ACTUAL free gift process is ongoing
            
            //hide close button until gift is opened
            mapScript.lockScroll = true;
            mapScript.numOfPopupEnabled++;
            objectList(true, background);
            giftPanel.GetComponent<Animator>().Play(fadeInAnimationName);
            giftPanel.GetComponent<Image>().enabled = true;
            adjustPopupContents(false, true);
        }
    }

    /// <summary>
    /// Same opening sequence as the free popup, but it always shows the close button and hands
    /// adjustPopupContents the premium flag.
    /// </summary>
    public void showPremiumGiftPopup()
    {
        sfxScript.playSound("MenuClose", false);
        mapScript.lockScroll = true;
        mapScript.numOfPopupEnabled++;
        objectList(true, background);
        giftPanel.GetComponent<Animator>().Play(fadeInAnimationName);
        giftPanel.GetComponent<Image>().enabled = true;
        objectList(true, giftClose);
        adjustPopupContents(true, false);
    }

    void adjustPopupContents(bool premiumGift, bool disableButtons)
    {   
        if (!premiumGift)
        {
            Debug.Log("freeGift");
            objectList(true, giftBox);
            giftBox.GetComponent<Image>().enabled = true;
            isPremiumGift = false;

            if(!disableButtons)
            {
                Debug.Log("enable button");
                // Flag 0 means the cooldown is running. If a video gift is still allowed, the
                // Extra gift button replaces Open; in either case the countdown label is shown.
                if(PlayerPrefs.GetInt(freeGiftAvailability) == 0)
                {
                    Debug.Log("freeGift not available");
                    if(PlayerPrefs.GetInt(videoAvailability) == 0)
                    {
                        Debug.Log("freeGift__enable buttons__free gift unavailable__videos unavailable");                        
                    }
                    else {
                        Debug.Log("freeGift__enable buttons__free gift unavailable__videos available");
                        objectList(false,giftOpen);
                        objectList(true,giftExtraGift);
                    }
                    objectList(true,giftTimerText.gameObject);
                }
                else {
                    Debug.Log("freeGift__enable buttons__free gift available");
                    objectList(true,giftOpen);
                }
            }
            else {
                Debug.Log("freeGift__disable button");
                objectList(false,giftOpen);
                objectList(false,giftExtraGift);
                objectList(false,giftTimerText.gameObject);
            }

        }
        else
        {
            objectList(true, giftEgg);
            giftEgg.GetComponent<Image>().enabled = true;
            isPremiumGift = true;
            objectList(true, giftPriceTag);
            // The price label is the localized "for" followed by characterSkinPrice, for example
            // "for 50" with the default price.
            giftPriceText.text = LocaleHelper.Instance.GetLocalizedValue("for") + " " + characterSkinPrice.ToString();
            objectList(true,giftOpen);
            objectList(false,giftTimerText.gameObject);
            //GA
            GAHelper.GAHelperInstance.logEvent("Behaviour", "Character box open", string.Empty, 0);           
        }
    }

    #region enabling and disabling pop up
    /// <summary>
    /// Every item in activeObjectList is hidden at once and the list is cleared, and only then does
    /// the fade-out start, so objects disappear before the panel fades.
    /// </summary>
    public void disablePopup()
    {
        Debug.Log("disable");
        sfxScript.playSound("MenuClose", false);
        updateFreeVideoTimer = false;

        foreach (GameObject activeItem in activeObjectList)
        {
            activeItem.SetActive(false);
        }
        activeObjectList.Clear();
        giftPanel.GetComponent<Animator>().Play(fadeOutAnimationName);
        // The wait time is the length of the first clip in the panel's animator controller, which
        // is taken as the fade-out length.
        StartCoroutine(resetPopup(giftPanel.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length));
    }

    IEnumerator resetPopup(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        mapScript.lockScroll = false;
        giftPanel.GetComponent<Image>().enabled = false;
        // Resets the counter to zero instead of decrementing it, so it also clears counts from
        // other popups.
        mapScript.numOfPopupEnabled = 0;
        if (mapUiScript.reviewComponent.checkReviewPopupConditions())
        {
            mapUiScript.reviewComponent.triggerPopup(true);
        }
        // Runs after the review check so that mapUI can open any queued popup once this one is
        // gone.
        mapUiScript.checkPopupSequences();
    }
    #endregion

    //ENABLE VIDEO ADS 
    public void triggerVideo()
    {   
        Debug.Log("mapSceneGiftPopup: triggerVideo()");
        sfxScript.playSound("MenuClose", false);
        if (adManagerScript == null)
        {
            // Looked up lazily on first use; this component is registered with AdManager so the ad
            // flow can reach it.
            adManagerScript = GameObject.Find("Managers").GetComponent<AdManager>();
            adManagerScript.mapsceneGiftPopupScript = GetComponent<mapSceneGiftPopup>();
        }
        adManagerScript.extraDrawChanceAd();

        // The popup closes as soon as the ad is requested.
        disablePopup();
    }

    /// <summary>
    /// Opens the popup without buttons and then opens the free gift on its video path, so the
    /// cooldown flag is left as it is.
    /// </summary>
    public void triggerFreeGiftPopup()
    {
        showFreeGiftPopup(true);
        openGift(true);
    }

    public void updateGiftEggExclamationMarkIcon()
    {
        hasEnoughCurrencyToBuySkin();
    }

    /// <summary>
    /// Has side effects besides the check: it toggles the egg's exclamation mark and greys or
    /// restores the egg page button.
    /// </summary>
    public bool hasEnoughCurrencyToBuySkin()
    {   
        if (PlayerPrefs.GetInt("PlayerCurrency") >= characterSkinPrice) {
            giftEggExclamationMark.SetActive(true);
            switchColor(mapUiScript.eggGiftPage, true);
            return true;
        }

        giftEggExclamationMark.SetActive(false);
        switchColor(mapUiScript.eggGiftPage, false);
        return false;
    }

    public void openGift(bool viaVideo)
    {
        sfxScript.playSound("MenuClose", false);
        objectList(false, giftOpen);
        objectList(false, giftClose);
        objectList(false, giftPriceTag);
        GameObject targetLayoutObj;
        Animator targetAnim = null;
        // Picked before the branch because both the premium reward and the free gift's character
        // draw in getRandomItem use this sprite.
        eggSkinSprite = getRandomEggSkin();

        if (isPremiumGift)
        {
            // If currency is at least the price, the price is deducted and the marks are refreshed
            // by calling the check again. Otherwise the popup closes and the store button fires
            // after 0.28 s.
            if (hasEnoughCurrencyToBuySkin())
            {                
                
                int totalCurrency = PlayerPrefs.GetInt("PlayerCurrency") - characterSkinPrice;
                PlayerPrefs.SetInt("PlayerCurrency", totalCurrency);

                hasEnoughCurrencyToBuySkin();
                mapUiScript.updateCurrencyText();

                targetLayoutObj = giftEgg;
                targetAnim = targetLayoutObj.GetComponent<Animator>();
                targetAnim.enabled = true;
                targetAnim.Play("gift-open");
                GameObject.Find("sfxController").GetComponent<sfxController>().playSound("GiftShakeS", false);

                StartCoroutine(unwrapPackageAnimation(targetAnim, targetAnim.runtimeAnimatorController.animationClips[0].length, false));
                // Ownership is saved right away, before the 2 s wait in spawnGift reveals the
                // character.
                saveToJson("eggSkin", eggSkinSprite);

                jsonAchievementComponent.updateAchievementList("collectedCharacters", 1);
                jsonAchievementComponent.updateAchievementList("giftsOpened", 1);

                StartCoroutine(spawnGift());
            }
            else
            {   
                if(mapButtonScript == null)
                {
                    mapButtonScript = GameObject.Find("ButtonsManager").GetComponent<mapButtons>();
                }
                mapButtonScript.Invoke("storeButton", 0.28f);
                disablePopup();
                //ALLOW CLICK ON STORE
            }
        }
        else
        {
            targetLayoutObj = giftBox;
            targetAnim = targetLayoutObj.GetComponent<Animator>();
            targetAnim.enabled = true;
            targetAnim.Play("Box-motion");
            GameObject.Find("sfxController").GetComponent<sfxController>().playSound("GiftShake", false);

            if (viaVideo)
            {
                Debug.Log("via video");
                objectList(false,giftExtraGift);
                // A video draw uses up the video allowance only while the regular free gift is not
                // waiting, so a pending free gift is not affected.
                if(PlayerPrefs.GetInt(freeGiftAvailability) != 1) {
                    PlayerPrefs.SetInt(videoAvailability,0);
                }
                StartCoroutine(unwrapPackageAnimation(targetAnim,targetAnim.runtimeAnimatorController.animationClips[0].length,true));
            }
            else {
                Debug.Log("player opened free gift manually");
                // Clearing the flag freezes the target time Update set on the previous frame, and
                // the notification is scheduled for the same number of seconds (cycle minutes ×
                // 60).
                PlayerPrefs.SetInt(freeGiftAvailability, 0);
                Notifications.freeGiftNotification(giftCycleInMinutes[PlayerPrefs.GetInt("FreeGiftTimeCycle")]*60);
                StartCoroutine(unwrapPackageAnimation(targetAnim,targetAnim.runtimeAnimatorController.animationClips[0].length,false));
            }

            jsonAchievementComponent.updateAchievementList("giftsOpened", 1);
            // In the free path, getRandomItem runs before the first yield, so the reward is
            // granted during this call; only the result graphics wait 1.15 s.
            StartCoroutine(spawnGift());
        }
        checkExclamationMarkImage();
    }

    /// <summary>
    /// Only the "eggSkin" type is handled: the sprite's name is marked with "1" in the character
    /// skin data and the JSON file is rewritten.
    /// </summary>
    void saveToJson(string typeOfData,Sprite targetSprite)
    {
        if (typeOfData == "eggSkin")
        {
            if (targetSprite != null)
            {
                playerProgressScript.modifyCharacterSkinData(false, targetSprite.name, "1");
                playerProgressScript.updateJsonFile(playerProgressScript.characterSkinDirectory, playerProgressScript.characterSkinNode);
            }
            else { Debug.Log("UNABLE TO FIND SKIN"); }
        }
    }

    /// <summary>
    /// unwrapPackageAnimation copies speechText to the speech box after the open clip's length
    /// minus 0.5 s, so it shows whatever this coroutine has written by then.
    /// </summary>
    IEnumerator spawnGift()
    {
        GameObject selectedItem;

        if (isPremiumGift)
        {
            yield return new WaitForSeconds(2f);
            if (eggSkinSprite == null)
            {
                Debug.Log("[mapSceneGiftPopup] spawnGift() - ERROR, targetSprite is null");
            }
            selectedItem = giftCharacter;
            giftCharacter.GetComponent<Image>().sprite = eggSkinSprite;

            speechText = LocaleHelper.Instance.GetLocalizedValue("I_am") + " " + LocaleHelper.Instance.GetLocalizedValue(eggSkinSprite.name.Replace(' ','_'));
            // The character image is sized to the sprite's pixel rect times skinScaleMultiplier; a
            // 32×40 sprite becomes 96×120.
            giftCharacter.GetComponent<RectTransform>().sizeDelta = new Vector2(eggSkinSprite.rect.width * skinScaleMultiplier, eggSkinSprite.rect.height * skinScaleMultiplier);
            // The first egg ever opened switches on the character page and saves that it is
            // enabled.
            if (PlayerPrefs.GetInt("EnableCharacterPage") == 0)
            {
                PlayerPrefs.SetInt("EnableCharacterPage", 1);
                mapUiScript.characterPage.SetActive(true);
            }
        }
        else
        {
            // Drawn before the wait, so currency, hearts or skin ownership change as soon as the
            // gift is opened.
            selectedItem = getRandomItem();
            yield return new WaitForSeconds(1.15f);
            if (selectedGift == "character")
            {
                updateGiftPageCharacterGraphics(eggSkinSprite);
            }
            else if (selectedGift == "coins")
            {
                updateGiftPageCoinGraphics(totalGold);
            }
            else
            {
                updateGiftPageHeartGraphics();
            }
        }
        // The reward object and the grow effect go through objectList so that closing the popup
        // hides them.
        objectList(true, selectedItem);  
        objectList(true, giftGrow);
        
    }

    /// <summary>
    /// The first draw on this component always gives coins worth the skin price; nothing here saves
    /// the cleared firstDrawAvailability flag.
    /// </summary>
    GameObject getRandomItem()
    {
        if (firstDrawAvailability)
        {
            Debug.Log("First draw availablility = true");
            // Example with price 50 and balance 20: 70 is stored as the balance, then totalGold is
            // reset to 50 so the result reads +50.
            totalGold = PlayerPrefs.GetInt("PlayerCurrency") + characterSkinPrice;
            firstDrawAvailability = false;
            PlayerPrefs.SetInt("PlayerCurrency", (int)totalGold);
            totalGold = characterSkinPrice;
            selectedGift = "coins";
            return giftCoin;
        }
        else {
            Debug.Log("First draw availablility = false");
            // Unity's int Random.Range excludes the maximum, so the default weights give 0–100:
            // 0–10 is a character (11 values), 11–45 is coins (35) and 46–100 is a heart (55).
            int giftDraw = Random.Range(0, characterChance + coinChance + heartChance + 1);
            if (characterChance > 0 && giftDraw <= characterChance)
            {
                // A character draw marks the already chosen eggSkinSprite as owned and saves the
                // skin JSON, the same calls saveToJson makes.
                playerProgressScript.modifyCharacterSkinData(false, eggSkinSprite.name, "1");
                playerProgressScript.updateJsonFile(playerProgressScript.characterSkinDirectory, playerProgressScript.characterSkinNode);
                selectedGift = "character";
                
                return giftCharacter;
            }
            else if (coinChance > 0 && giftDraw <= characterChance + coinChance)
            {
                // 0–100 inclusive: 0–5 gives 5 coins, 6–15 gives 4, 16–40 gives 3, and 41–100
                // gives 1 or 2 from a second draw. randomMinGold and randomMaxGold are not read.
                int randomResult = Random.Range(0, 101);
                int randomGold;

                if (randomResult <= 5)
                {
                    randomGold = 5;
                }
                else if (randomResult <= 15)
                {
                    randomGold = 4;
                }
                else if (randomResult <= 40)
                {
                    randomGold = 3;
                }
                else
                {
                    randomGold = Random.Range(1, 3);
                }
                
                GameObject.Find("Managers").GetComponent<JsonAchievement>().updateAchievementList("coinsAchieved", randomGold);
                Debug.Log("random num = " + randomResult + "; gold obtained = " + randomGold);

                totalGold = randomGold;

                int totalCurrency = (int)totalGold + PlayerPrefs.GetInt("PlayerCurrency");
                PlayerPrefs.SetInt("PlayerCurrency", totalCurrency);
                selectedGift = "coins";
                return giftCoin;
            }
            else
            {
                if (playerManagerScript == null)
                {
                    playerManagerScript = GameObject.Find("Managers").GetComponent<playerManager>();
                }
                // Adds one heart through playerManager, which is looked up again if Start's
                // reference is null.
                playerManagerScript.adjustPlayerHearts(1, true);
                selectedGift = "heart";
                return giftHeart;
            }
        }
    }

    Sprite getRandomEggSkin()
    {
        // Uniform over drawableSkins; the array must not be empty.
        Sprite RandomSkin = drawableSkins[Random.Range(0, drawableSkins.Length)];
        Debug.Log("random skin = " + RandomSkin.name);
        return RandomSkin;
    }

    void updateGiftPageCharacterGraphics(Sprite characterSkin)
    {
        speechText = LocaleHelper.Instance.GetLocalizedValue("Hello!");
        giftCharacter.GetComponent<Image>().sprite = characterSkin;

        // Overwrites the "Hello!" text set above. The locale key is the sprite name with spaces
        // turned into underscores, for example "Blue Cat" becomes "Blue_Cat".
        speechText = LocaleHelper.Instance.GetLocalizedValue("I_am") + " " + LocaleHelper.Instance.GetLocalizedValue(characterSkin.name.Replace(" ","_"));
        giftCharacter.GetComponent<RectTransform>().sizeDelta = new Vector2(characterSkin.rect.width * skinScaleMultiplier, characterSkin.rect.height * skinScaleMultiplier);

    }

    void updateGiftPageCoinGraphics(float goldAmount)
    {
        // The coins were already added to PlayerPrefs in getRandomItem; this only builds the text
        // and refreshes the currency display.
        speechText = "+" + goldAmount + " " + LocaleHelper.Instance.GetLocalizedValue("Coins");
        mapScript.updateCurrencyText();
    }

    void updateGiftPageHeartGraphics()
    {   
        speechText = "+1 " + LocaleHelper.Instance.GetLocalizedValue("Heart");
        mapUiScript.updateHeartIcons();
    }

    #region ANIMATION TIMERS AND FUNCTIONS
        /// <summary>
        /// The speech box appears 0.5 s before the open clip ends. The gift object is hidden last,
        /// after its animator is switched off.
        /// </summary>
        IEnumerator unwrapPackageAnimation(Animator targetAnimator, float animeLength, bool deactivateButton)
        {
            yield return new WaitForSeconds(animeLength - 0.5f);
            objectList(true, giftSpeechBox);
            giftSpeechBox.transform.GetChild(0).GetComponent<Text>().text = speechText;

            if (isPremiumGift) //SHOW SELECT BUTTONS AND DISABLE CLOSE BUTTON
            {
                objectList(true, giftSelect);
                // For skin gift, prevent free gift from activating
                objectList(false,giftTimerText.gameObject);
            }
            else
            {
                // After a video draw the timer and Extra gift are hidden. Otherwise Extra gift
                // returns only if a video is still allowed and the egg tutorial is done; the timer
                // shows in both cases.
                if (deactivateButton)
                {
                    objectList(false,giftTimerText.gameObject);
                    objectList(false, giftExtraGift);
                }
                else if(PlayerPrefs.GetInt(videoAvailability) == 1 && PlayerPrefs.GetInt("CompletedEggGiftTutorial") == 1)
                {
                    objectList(true,giftTimerText.gameObject);
                    objectList(true, giftExtraGift);
                }
                else {
                    objectList(true,giftTimerText.gameObject);
                    objectList(false, giftExtraGift);
                }
                objectList(true, giftClose);
            }            
            targetAnimator.enabled = false;
            objectList(false, targetAnimator.gameObject);

        }
    #endregion

    #region storing references of sprites/icons to be disabled
        /// <summary>
        /// Showing also resets any Image colour to opaque white. List.Add allows duplicates, and
        /// Remove removes only the first match.
        /// </summary>
        void objectList(bool addObject, GameObject targetObject)
        {
            if (addObject)
            {
                if(targetObject.GetComponent<Image>() != null)
                    targetObject.GetComponent<Image>().color = visableColor;

                targetObject.SetActive(true);
                activeObjectList.Add(targetObject);
            }
            else
            {
                targetObject.SetActive(false);
                activeObjectList.Remove(targetObject);
            }
        }
    #endregion

    public void checkExclamationMarkImage()
    {
        // The box mark shows while the gift box tutorial is unfinished, or when a free gift is
        // waiting and the character selection tutorial is done.
        if (PlayerPrefs.GetInt("CompletedGiftBoxTutorial") == 0 || (PlayerPrefs.GetInt("FreeGiftAvailable") == 1 && PlayerPrefs.GetInt("CompletedCharacterSelectionTutorial") == 1))
        {
            giftBoxExclamationMark.SetActive(true);
        }
        else
        {
            giftBoxExclamationMark.SetActive(false);
        }

        // hasEnoughCurrencyToBuySkin already sets this mark and the egg page colour; the branches
        // below set the mark to the same value.
        if (hasEnoughCurrencyToBuySkin())
        {
            giftEggExclamationMark.SetActive(true);
        }
        else
        {
            giftEggExclamationMark.SetActive(false);
        }
    }
    /// <summary>
    /// targetObj must have an Image; true gives defaultColor and false gives grayColor to show an
    /// unavailable page.
    /// </summary>
    public void switchColor(GameObject targetObj, bool setColor)
    {
        if (setColor)
        {
            targetObj.GetComponent<Image>().color = defaultColor;
        }
        else
        {
            targetObj.GetComponent<Image>().color = grayColor;
        }
    }
}
