/*
 * Shows the map's out-of-hearts popup with two ways to refill: a rewarded ad, or paying
 * refillHeartsPrice coins to set lives to 5. triggerPopup toggles the object, the map scroll lock
 * and the fade animations, and dims the free-heart button when InGamevideoAvailability is 0.
 * Analytics events for each path are limited to one per 10 seconds by a flag re-armed through
 * Invoke. When coins are short, the map's store page opens instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RefillHeartPopup : MonoBehaviour {
    public Text timeText;
    public Text refillHeartsPriceText;

    public Animator animatorComponent;
    public Animator heart1AnimatorComponent;
    public Animator heart2AnimatorComponent;
    public Image imageComponent;


    public mapUI mapUIComponent;
    public AdManager adManagerComponent;
    public Color defaultColor;
    public Color dimmedColor;

    private bool GaEnabled;

    public Text ranOutOfHeartText;
    public Text freeHeartText;
    public Text fillAllText;

    private int playerCurrency;
    /// <summary>
    /// Coin cost of a full refill, also shown on the button label in OnEnable.
    /// </summary>
    private int refillHeartsPrice = 18;

    private string fadeInAnimationName = "map_background_fade_in";
    private string fadeOutAnimationName = "map_background_fade_out";

    public List<Image> freeHeartButtonImages = new List<Image>();

    /// <summary>
    /// While true, the next matching action logs an analytics event; it is cleared on logging and
    /// set again 10 seconds later.
    /// </summary>
    private bool enabledFreeGiftBoxGa = true;
    private bool enabledPayToRefillGa = true;

    // Use this for initialization
    void Awake () {
		
	}
	
	void Start () {
        textLocalisation();
    }

    private void textLocalisation() {
		
        ranOutOfHeartText.text = LocaleHelper.Instance.GetLocalizedValue("Ran_out_of_hearts");
		freeHeartText.text = LocaleHelper.Instance.GetLocalizedValue("Free_Heart");
		fillAllText.text = LocaleHelper.Instance.GetLocalizedValue("Refill_All");
	}

	
	void OnEnable () {
        // Builds the label from the localized "for" word, a space and the price, 18 by default.
        refillHeartsPriceText.text = LocaleHelper.Instance.GetLocalizedValue("for") + " " + refillHeartsPrice.ToString();
    }

    public void enablePopup() {
        setCountdownText();
    }

    public void triggerPopup(bool triggerOn) {
        if (triggerOn) {
            base.gameObject.SetActive(true);
            mapUIComponent.lockScroll = triggerOn;
            animatorComponent.Play(fadeInAnimationName);

            heart1AnimatorComponent.Play("ran out of heart");
            heart2AnimatorComponent.Play("ran out of heart");


            // A missing key reads as 0, so the free-heart button stays dimmed unless the flag is
            // set to a nonzero value.
            if (PlayerPrefs.GetInt("InGamevideoAvailability") == 0) {
                for (int i = 0; i < freeHeartButtonImages.Count; i++) {
                    freeHeartButtonImages[i].color = dimmedColor;
                }

                freeHeartText.color = dimmedColor;
            } else {
                for (int i = 0; i < freeHeartButtonImages.Count; i++) {
                    freeHeartButtonImages[i].color = defaultColor;
                }

                freeHeartText.color = defaultColor;
            }
        } else {
            base.gameObject.SetActive(false);
            mapUIComponent.lockScroll = triggerOn;
            animatorComponent.Play(fadeOutAnimationName);

        }

        // Runs in both branches, so the image is enabled whether the popup opens or closes.
        imageComponent.enabled = true;
    }

    private void setCountdownText() {
    }

    public void getHeartViaAd() {
        // Looks up the AdManager on Managers on every call, replacing any value set in the
        // Inspector.
        adManagerComponent = GameObject.Find("Managers").GetComponent<AdManager>();

        if (enabledFreeGiftBoxGa) {
            enabledFreeGiftBoxGa = false;
            GAHelper.GAHelperInstance.logEvent("Behaviour", "Free gift box", "", 0);
            Invoke("enableFreeGiftBoxGa", 10.0f);
        }

        // The popup closes only when heartsRewardAd returns true.
        if (adManagerComponent.heartsRewardAd()) {
            triggerPopup(false);
        }
    }

    public void purchaseRefillAllHearts() {
        // Reads the balance fresh on each call rather than trusting an earlier value.
        playerCurrency = PlayerPrefs.GetInt("PlayerCurrency");



        // With 20 coins the player keeps 2 and lives become 5; with 17 coins nothing is spent and
        // the store opens instead.
        if (playerHasEnoughCurrency()) {
            playerCurrency -= refillHeartsPrice;

            PlayerPrefs.SetInt("PlayerCurrency", playerCurrency);
            // Lives are set to 5 whatever their current count.
            PlayerPrefs.SetInt("PlayerLives", 5);

            if (enabledPayToRefillGa) {
                enabledPayToRefillGa = false;
                GAHelper.GAHelperInstance.logEvent("Behaviour", "Pay to refill", "", 0);
                Invoke("enablePayToRefill", 10.0f);
            }

            if (mapUIComponent != null) {
                mapUIComponent.updateHeartIcons();
                mapUIComponent.updateCurrencyText();
            }


            triggerPopup(false);
        } else {
            if (mapUIComponent != null) {
                Debug.Log("show store page popup");
                mapUIComponent.mapButtonComponent.storeButton();
            }
        }
      

    }

    private void enableFreeGiftBoxGa() {
        enabledFreeGiftBoxGa = true;
    }

    private void enablePayToRefill() {
        enabledPayToRefillGa = true;
    }

    /// <summary>
    /// A balance equal to the price is enough, so exactly 18 coins passes.
    /// </summary>
    private bool playerHasEnoughCurrency() {
        if (playerCurrency < refillHeartsPrice)
            return false;

        return true;
    }
}
