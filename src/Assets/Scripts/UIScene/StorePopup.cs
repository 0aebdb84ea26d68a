/*
 * Drives a store popup that localizes its labels, adjusts its layout per scene and device model,
 * and wires four coin-pack buttons and an optional remove-ads button to the Purchaser while
 * enabled. activatePopup and leaveScene use the inAction flag and Invoke timers sized from the
 * animator's clip lengths to ignore taps during the enter and quit animations. When Purchaser
 * raises PurchaserEvent with a coin count, a timed chain shows a coin feedback, scales it down,
 * then shows a gift-box feedback if the pack carries bonus boxes. The store button stays disabled
 * until that chain ends, and listeners added in OnEnable are removed in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InGamePurchase;

public class StorePopup : MonoBehaviour
{
    /// <summary>
    /// Each label is set to the localized "Coins" word in Start.
    /// </summary>
    public List<Text> coins = new List<Text>();
    /// <summary>
    /// Indexes 0 to 3 are bound in OnEnable to the small, medium, large and extra-large packs, so
    /// the list needs at least four entries.
    /// </summary>
    public List<Button> purchaseButtons = new List<Button>();
    public List<Image> buttonImage = new List<Image>();
    /// <summary>
    /// Entries 0 to 3 get the localized prices of the same four packs; triggerPurchaseButton
    /// recolors every entry.
    /// </summary>
    public List<Text> buttonText = new List<Text>();

    public Button removeAdsButton;

    public Text store, removeAds, removeAdsButtonText;

    /// <summary>
    /// Applied by triggerPurchaseButton to button images and texts for the enabled and disabled
    /// states.
    /// </summary>
    public Color activeColor, inactiveColor;

    public Text smallGoldText, mediumGoldText, largeGoldText, extraLargeGoldText;

    /// <summary>
    /// Supplies the currency text in scene 02_Map and the event gift popup checked on close;
    /// deactivatePopup skips that check when it is null.
    /// </summary>
    public mapUI mapscript;

    private playerManager playerManagerScript;

    public sfxController sfxScript;
    public popupMenu popupComponent;

    private GameObject storeContainerObj;

    public Animator storeAnimator;

    /// <summary>
    /// True while an enter or quit animation runs; activatePopup and leaveScene return early while
    /// it is set.
    /// </summary>
    public bool inAction;

    public GameObject screenBlockObj;

    public Purchaser iapComponent;
    private DeviceCheck deviceCheckComponent;
    /// <summary>
    /// Looked up by the name "StoreBtn" in Start and may stay null, in which case
    /// triggerStoreButton does nothing.
    /// </summary>
    private Button storeButton;

    public Text playerCurrency;
    public GameObject purchaseFeedback;

    public Text coinsPurchased;
    public Animator purchaseFeebbackAnimator;

    /// <summary>
    /// Bonus boxes for the last purchase, set by getGiftAmount; a value above zero makes the gift
    /// feedback show and makes the close path reset it.
    /// </summary>
    private int eventGiftBoxes;
    public GameObject eventGiftFeedback;
    public Text evetGiftObtained;
    public Animator eventGiftFeebbackAnimator;

  

    // Use this for initialization
    void Start()
    {

        foreach (Text coinText in coins)
        {
            coinText.text = LocaleHelper.Instance.GetLocalizedValue("Coins");
        }

        store.text = LocaleHelper.Instance.GetLocalizedValue("Store");
        removeAds.text = LocaleHelper.Instance.GetLocalizedValue("Remove_Ads");
    
        GameObject storeButtonObj = GameObject.Find("StoreBtn");
        if (storeButtonObj != null) {
            storeButton = storeButtonObj.GetComponent<Button>();
        }

        Debug.Log("StorePopup_start");

        playerManagerScript = GameObject.Find("Managers").GetComponent<playerManager>();
        if (popupComponent == null) {
            if (GameObject.Find("popups") != null) {
                popupComponent = GameObject.Find("popups").GetComponent<popupMenu>();
            }
        }

        if (sfxScript == null) {
            sfxScript = GameObject.Find("sfxController").GetComponent<sfxController>();
        }

        // Needs a direct child named StoreContainer; in the map scene on iPad only this container
        // is resized.
        storeContainerObj = transform.Find("StoreContainer").gameObject;

        GameObject deviceCheckObj = GameObject.Find("DeviceManager");
        if (deviceCheckObj != null) {
            deviceCheckComponent = deviceCheckObj.GetComponent<DeviceCheck>();
        }

        // In 02_Map only the container changes; in 03_Level the popup's own RectTransform is
        // adjusted per device model string.
        if (Application.loadedLevelName == "02_Map") {
            Debug.Log("storeContainerObj = " + storeContainerObj);
            if (deviceCheckComponent != null && deviceCheckComponent.modelNumber == "iPad") {
                Debug.Log("iPad");
                RectTransform rt = storeContainerObj.GetComponent<RectTransform>();
                // Pivot x moves to 0.2 while pivot y keeps its value, and the container shrinks to
                // 75% of its size.
                rt.pivot = new Vector2 (0.2f,rt.pivot.y);
                rt.localScale = new Vector2 (0.75f, 0.75f);
            } 
            else {
                Debug.Log("not iPad");
            }
        } else if (Application.loadedLevelName == "03_Level") {
            // Each model gets its own tweak: iPad moves pivot x to 0.4 and anchored y to 1000,
            // iPhone X moves anchored y to 1611, androidTablet and any other model set both pivot
            // axes.
            if (deviceCheckComponent.modelNumber == "iPad") {
                    RectTransform rt = base.gameObject.GetComponent<RectTransform>();

                    rt.pivot = new Vector2(0.4f, rt.pivot.y);
                    rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 1000.0f);

                }
             else if (deviceCheckComponent.modelNumber == "androidTablet") {
                 RectTransform rt = base.gameObject.GetComponent<RectTransform>();
                 rt.pivot = new Vector2 (0.47f, 0.56f);
             } 
                    else if (deviceCheckComponent.modelNumber == "iPhone X") {
                    RectTransform rt = GetComponent<RectTransform>();
                    rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 1611.0f);

                    } else {
                        RectTransform rt = base.gameObject.GetComponent<RectTransform>();
                        rt.pivot = new Vector2 (0.48f, 0.55f);
                    }
        }

        Debug.Log("StorePopup_end");
    }

    void OnEnable()
    {
        // Zero scale hides the purchase feedback so one left from an earlier purchase is not seen
        // on reopening.
        purchaseFeedback.transform.localScale = new Vector2(0.0f, 0.0f);

        if (iapComponent == null) {
            iapComponent = GameObject.Find("IAP").GetComponent<Purchaser>();
        }

        // The lambdas read the iapComponent field when clicked, not when added.
        purchaseButtons[0].GetComponent<Button>().onClick.AddListener(() => iapComponent.BuySmallItem());
        purchaseButtons[1].GetComponent<Button>().onClick.AddListener(() => iapComponent.BuyMediumItem());
        purchaseButtons[2].GetComponent<Button>().onClick.AddListener(() => iapComponent.BuyLargeItem());
        purchaseButtons[3].GetComponent<Button>().onClick.AddListener(() => iapComponent.BuyExtraLargeItem());
        if (removeAdsButton != null) {
            removeAdsButton.GetComponent<Button>().onClick.AddListener(() => iapComponent.BuyRemoveAds());
        }
        Debug.Log ("before: enablePurchaseCoinsFeedbacks");
        // The static event must be unsubscribed in OnDisable, or a disabled popup would keep
        // reacting to purchases.
        Purchaser.PurchaserEvent += enablePurchaseCoinsFeedbacks;
        Debug.Log ("after: enablePurchaseCoinsFeedbacks");
                Debug.Log("1");
                buttonText[0].text = iapComponent.getLocalPriceByProductId(Purchaser.productIDSmallItem);
                buttonText[1].text = iapComponent.getLocalPriceByProductId(Purchaser.productIDMediumItem);
                buttonText[2].text = iapComponent.getLocalPriceByProductId(Purchaser.productIDLargeItem);
                buttonText[3].text = iapComponent.getLocalPriceByProductId(Purchaser.productIDExtraLargeItem);


                Debug.Log("2");
                if (removeAdsButton != null) {
                    removeAdsButtonText.text = iapComponent.getLocalPriceByProductId(Purchaser.productIDRemoveAds);
                }
        
            // These pack amounts are the same values getGiftAmount compares the purchased coin
            // count against.
            smallGoldText.text = iapComponent.smallGoldAmount.ToString();
            mediumGoldText.text = iapComponent.mediumGoldAmount.ToString();
            largeGoldText.text = iapComponent.largeGoldAmount.ToString();
            extraLargeGoldText.text = iapComponent.extraLargeGoldAmount.ToString();

    }

    void OnDisable() {
        purchaseFeedback.GetComponent<Animator>().enabled = false;

        // Clears the runtime listeners OnEnable added so the next enable does not register each
        // purchase call twice; listeners set in the Inspector are not removed by this call.
        purchaseButtons[0].GetComponent<Button>().onClick.RemoveAllListeners();
        purchaseButtons[1].GetComponent<Button>().onClick.RemoveAllListeners();
        purchaseButtons[2].GetComponent<Button>().onClick.RemoveAllListeners();
        purchaseButtons[3].GetComponent<Button>().onClick.RemoveAllListeners();

        if (removeAdsButton != null) {
            removeAdsButton.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        Purchaser.PurchaserEvent -= enablePurchaseCoinsFeedbacks;
    }

    public void triggerScreenBlock(bool isActive) {
        if (isActive) {
			Debug.Log ("yes");
            screenBlockObj.SetActive(true);
        } else {
			Debug.Log ("no");
            screenBlockObj.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the store; ignored while an animation is running or when playerCurrency is not
    /// assigned.
    /// </summary>
    public void activatePopup()
    {
        Debug.Log("activatePopup()");
        if (inAction || playerCurrency == null)
        {
            Debug.Log("activatePopup()_return");
            return;
        }


        inAction = true;

        Debug.Log("activate store popup");
        gameObject.SetActive(true);

        Debug.Log("update text");
        // PlayerPrefs.GetInt returns 0 when the key is missing, so a new player sees 0.
        playerCurrency.text = PlayerPrefs.GetInt("PlayerCurrency").ToString();


        Debug.Log("play slide in animation");
        storeAnimator.Play("StoreEnter");

        // Waits the length of the controller's first clip, so that clip must be the enter
        // animation for taps to unlock when it ends.
        Invoke("enableInteraction", storeAnimator.runtimeAnimatorController.animationClips[0].length);
    }

    /// <summary>
    /// Called by Invoke from leaveScene once the quit clip has played.
    /// </summary>
    private void deactivatePopup()
    {


        // Lets the map's event gift popup re-check whether it should appear now that the store is
        // closing.
        if (mapscript != null)
        {
            mapscript.eventGiftPopupComponent.checkEnableCondition();
        }

        // Deactivating runs OnDisable at once, removing the button listeners and the
        // PurchaserEvent handler.
        gameObject.SetActive(false);

        // Resets any feedback still showing so it is not visible the next time the store opens.
        immediatelyDisablePurchaseCoinsFeedbacks();

        inAction = false;
        enableInteraction();


    }

    /// <summary>
    /// Closes the store and brings back the popup that led here, chosen from
    /// popupComponent.popupActivated.
    /// </summary>
    public void leaveScene()
    {
        Debug.Log("leaveScene");
        if (inAction)
            return;


        Debug.Log("popup = " + popupComponent);
        if (popupComponent.popupActivated == popupMenu.PopupActivated.FailPopup) {
            Debug.Log ("fail popup");
                // The fail popup is delayed by the quit clip length; the out-of-egg popup and
                // every other state, handled as out of hearts, appear at once.
                popupComponent.Invoke("delayTriggerFailPopup", storeAnimator.runtimeAnimatorController.animationClips[1].length);
        } else if (popupComponent.popupActivated == popupMenu.PopupActivated.OutOfEggPopup) {
            Debug.Log ("out of egg popup");
            popupComponent.triggerOutOfEggPopup (true);
        }
        else {
            Debug.Log ("out of heats popup");

                popupComponent.triggerOutOfHeartsPopup(true);
            
        }


        // Set before the quit animation so taps during it are ignored until deactivatePopup clears
        // it.
        inAction = true;

        storeAnimator.Play("StoreQuit");
        Invoke("deactivatePopup", storeAnimator.runtimeAnimatorController.animationClips[1].length);

        Debug.Log("leaveScene_end");
    }

    /// <summary>
    /// Called by Invoke when the enter clip ends, and directly by deactivatePopup.
    /// </summary>
    private void enableInteraction()
    {
        Debug.Log("slide in animation ended");
        inAction = false;


    }

    /// <summary>
    /// Each loop uses its own list count, so the buttons, images and texts lists may differ in
    /// length.
    /// </summary>
    public void triggerPurchaseButton(bool setEnable)
    {
        Debug.Log("triggerPurchase Button");
        for (int i = 0; i < purchaseButtons.Count; i++)
        {
            purchaseButtons[i].interactable = setEnable;
        }

        for (int j = 0; j < buttonImage.Count; j++)
        {
            if (setEnable)
            {
                buttonImage[j].color = activeColor;
            }
            else
            {
                buttonImage[j].color = inactiveColor;
            }
        }

        for (int k = 0; k < buttonText.Count; k++)
        {
            if (setEnable)
            {
                buttonText[k].color = activeColor;
            }
            else
            {
                buttonText[k].color = inactiveColor;
            }
        }

        Debug.Log("triggerPurchase Button_end");
    }

    /// <summary>
    /// Handler for PurchaserEvent; the store button stays disabled until enableEventGiftFeedbacks
    /// or disableGiftBoxFeedbacks re-enables it.
    /// </summary>
    public void enablePurchaseCoinsFeedbacks(int coinsQuantity) {
        triggerStoreButton (false);
        Debug.Log ("now: enablePurchaseCoinsFeedbacks");
        Debug.Log ("enablePurchaseCoinsFeedbacks -  coins quantity = " + coinsQuantity);
        coinsPurchased.text = coinsQuantity.ToString();
        purchaseFeebbackAnimator.enabled = true;
        purchaseFeebbackAnimator.Play ("storePagePurchaseFeedbackScaleUp");

        // After 0.5 seconds the coin feedback starts scaling down.
        Invoke ("disablePurchaseCoinsFeedbacks", 0.5f);

        // Refreshes the visible balance from PlayerPrefs; in 03_Level the text is found by the
        // name CurrencyText and skipped when absent.
        if (Application.loadedLevelName == "02_Map") {
            mapscript.currencyText.text = PlayerPrefs.GetInt("PlayerCurrency").ToString ();
        } else if (Application.loadedLevelName == "03_Level") {
            GameObject CurrencyTextGameObject = GameObject.Find ("CurrencyText");
            if (CurrencyTextGameObject != null) {
                Debug.Log("1");
                CurrencyTextGameObject.GetComponent<Text>().text = PlayerPrefs.GetInt ("PlayerCurrency").ToString ();
            } else {
                Debug.Log("2");
            }


        }

        // Computed now so enableEventGiftFeedbacks can read eventGiftBoxes later in the chain.
        getGiftAmount (coinsQuantity);
    }

    private void getGiftAmount(int coinsAmount) {
        // Reset first so a purchase with no bonus, or no EventGiftBoxes key, leaves 0 and shows no
        // gift feedback.
        eventGiftBoxes = 0;

        if (!PlayerPrefs.HasKey("EventGiftBoxes")) {
            return;
        }

        // Maps the coin count back to a pack, e.g. a count equal to mediumGoldAmount yields
        // mediumGoldBonusGiftBoxes; the first match wins, no match leaves 0, and the method only
        // sets the field without writing to PlayerPrefs.
        if (coinsAmount == iapComponent.smallGoldAmount) {
            eventGiftBoxes = iapComponent.smallGoldBonusGiftBoxes;
        } else if (coinsAmount == iapComponent.mediumGoldAmount) {
            eventGiftBoxes = iapComponent.mediumGoldBonusGiftBoxes;
        } else if (coinsAmount == iapComponent.largeGoldAmount) {
            eventGiftBoxes = iapComponent.largeGoldBonusGiftBoxes;
        } else if (coinsAmount == iapComponent.extraLargeGoldAmount) {
            eventGiftBoxes = iapComponent.extraLargeGoldBonusGiftBoxes;
        }
    }

    /// <summary>
    /// Hides the feedbacks at once, without animation, by disabling their animators and zeroing
    /// their scale.
    /// </summary>
    public void immediatelyDisablePurchaseCoinsFeedbacks() {
        Debug.Log ("immediatelyDisablePurchaseCoinsFeedbacks");
        purchaseFeebbackAnimator.enabled = false;
        purchaseFeedback.transform.localScale = new Vector2 (0, 0);



        if (eventGiftBoxes > 0) {
            eventGiftFeebbackAnimator.enabled = false;
            eventGiftFeedback.transform.localScale = new Vector2 (0.0f, 0.0f);
        }
        Debug.Log ("immediatelyDisablePurchaseCoinsFeedbacks_end");
    }

    private void disablePurchaseCoinsFeedbacks () {
        purchaseFeebbackAnimator.Play ("storePagePurchaseFeedbackScaleDown");

        // The gift step waits the length of the feedback controller's first clip.
        Invoke ("enableEventGiftFeedbacks", purchaseFeebbackAnimator.runtimeAnimatorController.animationClips [0].length);
    }

    private void enableEventGiftFeedbacks () {
        // With bonus boxes the gift feedback shows for 0.5 seconds before scaling down; without
        // them the store button is re-enabled here and the chain ends.
        if (eventGiftBoxes > 0) {
            Debug.Log ("enablePurchaseCoinsFeedbacks -  coins quantity = " + eventGiftBoxes);

            evetGiftObtained.text = eventGiftBoxes.ToString();
            eventGiftFeebbackAnimator.enabled = true;
            eventGiftFeebbackAnimator.Play ("storePagePurchaseFeedbackScaleUp");

            Invoke ("disableGiftBoxFeedbacks", 0.5f);
        } else {
            triggerStoreButton (true);
        }

        purchaseFeebbackAnimator.Play ("storePagePurchaseFeedbackScaleDown");
    }

    /// <summary>
    /// Final step when bonus boxes were shown; the store button becomes usable again.
    /// </summary>
    private void disableGiftBoxFeedbacks (){
        eventGiftFeebbackAnimator.Play ("storePagePurchaseFeedbackScaleDown");
        triggerStoreButton (true);
    }



    /// <summary>
    /// Does nothing when no StoreBtn object was found in Start.
    /// </summary>
    private void triggerStoreButton (bool setActive) {
        if (storeButton != null) {
            if (setActive) {
                storeButton.interactable = true;
            } else {
                storeButton.interactable = false;
            }
        }
    }
}
