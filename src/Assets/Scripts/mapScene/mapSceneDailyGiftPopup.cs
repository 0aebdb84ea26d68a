/*
 * Shows a seven-day login reward board and lets the player claim the current day's reward, keeping
 * all progress in PlayerPrefs. Start builds the day-by-day reward list and draws the board through
 * updateContents. The claim button calls collectRewardButton, which turns the stored current day
 * into an index for getReward. getReward credits lives, currency or event gift boxes, marks that
 * day as claimed and greys out the button. mapUI's numOfPopupEnabled is raised when the popup
 * opens and lowered only after the fade-out finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapSceneDailyGiftPopup : MonoBehaviour {

	/// <summary>
	/// Indexed by day minus one, in step with rewardTypes, quantityText, rewardImage and
	/// tickAnimator; each list needs an entry for every index that updateContents and getReward
	/// reach.
	/// </summary>
	public List<int> rewardAmount = new List<int>();	
	public List<Text> quantityText = new List<Text>();

	public enum rewardType{hearts, coins, basket}

	public rewardType day1Reward;
	public rewardType day2Reward;
	public rewardType day3Reward;
	public rewardType day4Reward;
	public rewardType day5Reward;
	public rewardType day6Reward;
	public rewardType day7Reward;

	public Color activeColor;
	public Color inactiveColor;

	public Button rewardButton;
	public Text rewardButtonText;
	public Color notBtnDefaultColor;
	public Color notBtnGrayColor;
	public GameObject notificationButton;

	/// <summary>
	/// Filled in Start from day1Reward to day7Reward in that order, so index 0 is day 1 and index 6
	/// is day 7.
	/// </summary>
	public List<rewardType> rewardTypes = new List<rewardType>();
	public List<Image> rewardImage = new List<Image>();
	public List<Text> dayText = new List<Text>();
	public List<Animator> tickAnimator = new List<Animator>();
	public List<Image> rewardButtonImages = new List<Image>();

	public Sprite heartSprite;
	public Sprite coinSprite;
	public Sprite basketSprite;

	public mapUI mapUiComponent;
	
	//private fields
	private dailyRewardTimer dailyRewardTimerComponent;


	public mapSceneRewardAnimation rewardAnimationComponent;

	public sfxController sfxComponent;

	public Animator buttonEffectAnimator;
	public Animator dimBackgroundAnimator;

	void Start () {
		sfxComponent = mapUiComponent.sfxScript;

		rewardTypes.Add(day1Reward);
		rewardTypes.Add(day2Reward);
		rewardTypes.Add(day3Reward);
		rewardTypes.Add(day4Reward);
		rewardTypes.Add(day5Reward);
		rewardTypes.Add(day6Reward);
		rewardTypes.Add(day7Reward);

		// updateContents relies on rewardTypes being filled just above, since its loop runs over
		// rewardTypes.Count.
		setText();

		updateContents();

		// The timer is looked up only here, so getReward can run only after Start has completed.
		dailyRewardTimerComponent = GameObject.Find("Managers").GetComponent<dailyRewardTimer>();

	}

	public void triggerNotificationBtnAnime(bool triggerOn) {

		if (triggerOn) {
			buttonEffectAnimator.Play("dailyGiftButtonAnime");
			notificationButtonColor(notificationButton, true);
			
		}

		else {
			buttonEffectAnimator.Play("Empty");
			notificationButtonColor(notificationButton, false);
		}
		
	}

	/// <summary>
	/// The sound plays when opening and when closing. Closing does not lower the popup counter at
	/// once; disableSelf does that after the fade.
	/// </summary>
	public void triggerPopup(bool triggerEnable) {

		sfxComponent.playSound("MenuClose", false);

		if (triggerEnable) {
			this.gameObject.SetActive(true);

			playFadeInAnimation();

			mapUiComponent.numOfPopupEnabled++;
		}

		else {
			
			float fadeOutAnimationTime = playFadeOutAnimation();

			// Waits for the fade-out clip length so the dim background finishes animating before
			// the object is deactivated.
			Invoke("disableSelf", fadeOutAnimationTime);
		}
	}

	void disableSelf() {

		mapUiComponent.numOfPopupEnabled--;
		this.gameObject.SetActive(false);

	}

	/// <summary>
	/// Redraws the board from PlayerPrefs. After a full week it clears the saved days, sets the
	/// claim button state from the availability flag, and for each day sets the tick mark, sprite,
	/// layout and quantity label.
	/// </summary>
	public void updateContents() {

		string currentLoginDay;
		int day;
		string quantityTxt = string.Empty;

		// Once day 7 has been claimed, Reset returns the cycle to day 1 before anything is drawn.
		if (PlayerPrefs.GetInt("LoginDay7") == 1) {
			Reset();
		}

		// A missing key counts as unavailable, the same as a stored 0.
		if (PlayerPrefs.GetInt("dailyRewardAvailability") == 0 || !PlayerPrefs.HasKey("dailyRewardAvailability")) {

			modifyRewardButton(false);
			
		}
		else {
			modifyRewardButton(true);
		}

		Debug.Log("current day = " + PlayerPrefs.GetInt("dailyRewardDay"));

		for (int i = 0; i < rewardTypes.Count; i++) {

			// For example, i = 2 gives day 3 and the key "LoginDay3".
			day = 1 + i;
			currentLoginDay = "LoginDay" + day;

			// A day whose key is missing or holds 0 is unclaimed and its tick is hidden; any other
			// value shows the tick.
			if (PlayerPrefs.GetInt(currentLoginDay) == 0) {

				Debug.Log("set false");

				tickAnimator[i].gameObject.SetActive(false);
			}
			
			else {
				
				Debug.Log("set true");

				tickAnimator[i].gameObject.SetActive(true);

			}

			// Each reward type uses its own sprite, anchored position and scale. quantityTxt stays
			// unchanged if no branch matches.
			if (rewardTypes[i] == rewardType.hearts) {
				rewardImage[i].sprite = heartSprite;
				rewardImage[i].rectTransform.anchoredPosition = new Vector2(0f, 284f);
				rewardImage[i].rectTransform.localScale = new Vector2(1f, 1f);
				quantityTxt = "+" + rewardAmount[i].ToString();
			}

			else if (rewardTypes[i] == rewardType.coins) {
				rewardImage[i].sprite = coinSprite;
				rewardImage[i].rectTransform.anchoredPosition = new Vector2(0f, 305f);
				rewardImage[i].rectTransform.localScale = new Vector2(0.7f, 0.7f);
				quantityTxt = "+" + rewardAmount[i].ToString();
			}

			else if (rewardTypes[i] == rewardType.basket) {
				rewardImage[i].sprite = basketSprite;
				rewardImage[i].rectTransform.anchoredPosition = new Vector2(0f, 320f);
				rewardImage[i].rectTransform.localScale = new Vector2(0.4f, 0.4f);
				quantityTxt = "+" + rewardAmount[i].ToString();
			}

			quantityText[i].text = quantityTxt;
			// Resizes the image to the sprite just assigned, so the size follows the chosen reward
			// type.
			rewardImage[i].SetNativeSize();

			if (PlayerPrefs.GetInt("dailyRewardDay") == day) {

				Debug.Log("dailyRewardDay = " + PlayerPrefs.GetInt("dailyRewardDay") + " equals to " + day);

				// Only the current day gets a key created early, stored as 0, which still reads as
				// unclaimed.
				if (!PlayerPrefs.HasKey(currentLoginDay)) {
					Debug.Log(currentLoginDay + " doesnt exist, create new key");
					PlayerPrefs.SetInt(currentLoginDay, 0);
				}

			}

		}
	}

	/// <summary>
	/// Grants the reward for a zero-based dayIndex, at most once per day, because the "LoginDay"
	/// key is set to 1 before the reward is paid.
	/// </summary>
	public void getReward(int dayIndex) {
		

		Debug.Log("hang out reward");
		// The countdown is triggered before the claimed check, so it runs even when the call
		// returns early.
		dailyRewardTimerComponent.triggerCountdown(true);
		int rewardAmt = rewardAmount[dayIndex];
		int day = 1 + dayIndex;
		string thisLoginDay = "LoginDay" + day;

		if (PlayerPrefs.GetInt(thisLoginDay) == 1) {
			return;
		}

		else {

			sfxComponent.playSound("MenuClose", false);

			triggerNotificationBtnAnime(false);
			// Marking the day claimed and clearing availability right away means a second call
			// returns at the check above.
			PlayerPrefs.SetInt(thisLoginDay, 1);
			PlayerPrefs.SetInt("dailyRewardAvailability", 0);
			tickAnimator[dayIndex].gameObject.SetActive(true);

			if (rewardTypes[dayIndex] == rewardType.hearts) {
				Debug.Log(rewardAmt + " hearts rewarded");
				int newHeartAmt = PlayerPrefs.GetInt("PlayerLives") + rewardAmt;
				PlayerPrefs.SetInt("PlayerLives", newHeartAmt);
				mapUiComponent.updateHeartIcons();
				rewardAnimationComponent.playScaleUpAnimation("Heart", rewardAmt);

			}

			else if (rewardTypes[dayIndex] == rewardType.coins) {
				Debug.Log(rewardAmt + " coins rewarded");
				int newCoinAmt = PlayerPrefs.GetInt("PlayerCurrency") + rewardAmt;
				PlayerPrefs.SetInt("PlayerCurrency", newCoinAmt);
				mapUiComponent.updateCurrencyText();
				rewardAnimationComponent.playScaleUpAnimation("Coin", rewardAmt);
			}

			else if (rewardTypes[dayIndex] == rewardType.basket) {
				Debug.Log(rewardAmt + " basket rewarded");
				int newBasketAmt = PlayerPrefs.GetInt("EventGiftBoxes") + rewardAmt;
				PlayerPrefs.SetInt("EventGiftBoxes", newBasketAmt);
				mapUiComponent.eventGiftPopupComponent.triggerNotificationBtn();
				rewardAnimationComponent.playScaleUpAnimation("Basket", rewardAmt);
			}

			modifyRewardButton(false);

		}
			
	}

	/// <summary>
	/// true makes the button clickable and tints its images and text with activeColor; false
	/// disables it and uses inactiveColor.
	/// </summary>
	public void modifyRewardButton(bool setActive) {

		if (setActive) {
			rewardButton.interactable = true;
			
			for (int i = 0; i < rewardButtonImages.Count; i++) {
				imageColorChange(rewardButtonImages[i], true);
			}

			textColorChange(rewardButtonText, true);
		}

		else {
			rewardButton.interactable = false;

			for (int i = 0; i < rewardButtonImages.Count; i++) {
				imageColorChange(rewardButtonImages[i], false);
			}

			textColorChange(rewardButtonText, false);
		}

	}	

	public void collectRewardButton() {
		// dailyRewardDay is 1-based. For example, a stored 3 claims index 2, which is day 3.
		int currentDay = PlayerPrefs.GetInt("dailyRewardDay") -1;
		getReward(currentDay);
	}

	void imageColorChange(Image colorChange, bool setActiveColor) {

		if (setActiveColor) {
			colorChange.color = activeColor;
		}

		else {
			colorChange.color = inactiveColor;
		}

	}

	void textColorChange (Text colorChange, bool setActiveColor) {

		if (setActiveColor) {
			colorChange.color = activeColor;
		}

		else {
			colorChange.color = inactiveColor;
		}

	}



	float playFadeInAnimation() {
		dimBackgroundAnimator.Play("map_background_fade_in");
		return dimBackgroundAnimator.runtimeAnimatorController.animationClips[0].length;
	}

	float playFadeOutAnimation() {
		Debug.Log("fade out");
		dimBackgroundAnimator.Play("map_background_fade_out");
		// Assumes the fade-out clip sits at index 1 of the controller's clip list and the fade-in
		// at index 0.
		return dimBackgroundAnimator.runtimeAnimatorController.animationClips[1].length;

	}

    //to reset 7 days of daily rewards save data
	public void Reset() {
		// The loop runs i = 1 to 7 and deletes LoginDay1 to LoginDay7, so every day reads as
		// unclaimed again.
		PlayerPrefs.SetInt("dailyRewardDay", 1);

		for (int i = 1; i < 8; i++) {
			string loginDayKey = "LoginDay" + i;
			PlayerPrefs.DeleteKey(loginDayKey);
			Debug.Log(i + " = " + loginDayKey);
		}
	}

	void setText() {

		for (int i = 0; i < dayText.Count; i++) {
        	string dayNumber = (i+1).ToString();
			// Labels run from "day 1" up to the number of entries in dayText, using the localized
			// word for "day".
			dayText[i].text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("day") + " " + dayNumber;
		}

		rewardButtonText.text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("claim");
	}

	/// <summary>
	/// true gives the notification button its default colour, false gives it the grey one.
	/// </summary>
	public void notificationButtonColor(GameObject targetObj, bool setColor) {

		if (setColor) {
			targetObj.GetComponent<Image>().color = notBtnDefaultColor;
		}

		else {
			targetObj.GetComponent<Image>().color = notBtnGrayColor;
		}

	}

}
