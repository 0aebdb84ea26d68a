/*
 * Drives the map scene's achievements popup, with one row per achievement inside a scroll view,
 * each showing its title, a progress bar, a progress count and a reward-claim button. Start sorts
 * the achievement data, creates rows and lays them out once. enablePopup refreshes every row
 * before sliding the panel in, and disablePopup slides it out and restores state after a delay.
 * Claiming a reward re-sorts the data, rebuilds and repositions the rows, and then pays the reward
 * out through the player manager. The open state is shared with mapUI through numOfPopupEnabled,
 * which blocks a second popup while this one is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class mapSceneAchievementPopup : MonoBehaviour {
	public Text achievement;
	public Button achievementTagButton;
	public mapUI mapScript;
	public mapSceneRewardAnimation rewardAnimeComponent;
	public sfxController sfxScript;
	public Button characterClose;
	public GameObject achievementPrefab;
	/// <summary>
	/// Full width of the progress bar, read from the prefab, so a bar at 100% uses this width and
	/// partial progress scales it down.
	/// </summary>
	private float progressionBarDefaultLength;
	public GameObject cScrollViewContainer;
	public GameObject cScrollViewCenterPoint;
	public Image dimbackgroundImage;
	public Animator dimbackgroundAnimator;
	public Animator panelAnimator;
	private Canvas canvasComponent;
	private GameObject deviceCheckObj;
	private DeviceCheck deviceCheckComponent;

	private GameObject ManagerObj;
	private JsonAchievement jsonAchievementComponent;
	private playerManager playerManagerComponent;
	private mapUI mapUiComponent;

	/// <summary>
	/// Counts the rows this script has instantiated or destroyed, and sets how many rows
	/// updateAchievement refreshes.
	/// </summary>
	private int containerChildCount;
	private float boundries = 85;
	private float spacing = 25;

	/// <summary>
	/// Animator state names passed to Play, so each must match a state in the matching controller.
	/// </summary>
	private string fadeInAnimationName = "map_background_fade_in";
	private string fadeOutAnimationName = "map_background_fade_out";
	private string iPhoneSlideUpAnimeName = "Map_iPhoneSlideUp";
	private string iPhoneSlideDownAnimeName = "Map_iPhoneSlideDown";
	private string iPadSlideUpAnimeName = "Map_iPadSlideUp";
	private string iPadSlideDownAnimeName = "Map_iPadSlideDown";

	public Image badgeImage;

	void Start() {
		achievement.text = LocaleHelper.Instance.GetLocalizedValue("Achievements");
		mapUiComponent = GameObject.Find("Map").GetComponent<mapUI>();

		ManagerObj = GameObject.Find("Managers");

		playerManagerComponent = ManagerObj.GetComponent<playerManager>();
		jsonAchievementComponent = ManagerObj.GetComponent<JsonAchievement>();


		canvasComponent = GetComponent<Canvas>();
		deviceCheckObj = GameObject.Find("DeviceManager");
		if (deviceCheckObj != null) {
			deviceCheckComponent = deviceCheckObj.GetComponent<DeviceCheck>();
		}
		// Read from the prefab asset rather than a row instance, so the value is the bar's design
		// width before any row has been shrunk.
		progressionBarDefaultLength = achievementPrefab.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.x;

		// Sorting comes first because the badge check and row creation both read rearrangedList.
		jsonAchievementComponent.sortList();
		checkTriggerBadgeCondition();

		createAchievementPrefabs();
		positionAchievement();
	}

	/// <summary>
	/// Brings the number of rows toward the length of rearrangedList, adding every missing row in
	/// one call but removing at most one surplus row per call.
	/// </summary>
	private void createAchievementPrefabs() {
		Debug.Log("jsonAchievementComponent.rearrangedList.Count = " + jsonAchievementComponent.rearrangedList.Count);
		// if child count < count, add new achievements
		if (cScrollViewContainer.transform.childCount < jsonAchievementComponent.rearrangedList.Count) {
			for (int i = cScrollViewContainer.transform.childCount; i <  jsonAchievementComponent.rearrangedList.Count; i ++) {
				GameObject newAchievement = Instantiate(achievementPrefab, cScrollViewContainer.transform);
				containerChildCount++;

				// Each row is named after an achievement id, and positionAchievement finds rows by
				// this name.
				newAchievement.name = jsonAchievementComponent.achievementList[i].id;
			}
		}

		// else if child count > count, remove an extra one
		else if (cScrollViewContainer.transform.childCount > jsonAchievementComponent.rearrangedList.Count) {
			Debug.Log("before cScrollViewContainer.transform.childCount = " + cScrollViewContainer.transform.childCount);
			Debug.Log("jsonAchievementComponent.rearrangedList.Count = " + jsonAchievementComponent.rearrangedList.Count);
			Debug.Log("destory the following gameobject: " + cScrollViewContainer.transform.GetChild(0).gameObject);
			containerChildCount--;
			// Destroy is deferred until the end of the frame, so the "after" log still reports the
			// old child count.
			GameObject.Destroy(cScrollViewContainer.transform.GetChild(containerChildCount).gameObject);
			Debug.Log("after cScrollViewContainer.transform.childCount = " + cScrollViewContainer.transform.childCount);
		}
	}

	private void removeAchievements() {
	}

	/// <summary>
	/// Writes each row's text, bar width, claim button state and overlays from rearrangedList, with
	/// row i showing entry i.
	/// </summary>
	private void updateAchievement() {
		Debug.Log("child count = " + cScrollViewContainer.transform.childCount);
		Debug.Log("rearrangedList = " + jsonAchievementComponent.rearrangedList.Count);

		for (int i = 0; i < containerChildCount; i++) {
			GameObject prefabObj = cScrollViewContainer.transform.GetChild(i).gameObject;
			Sprite img = prefabObj.GetComponent<Image>().sprite;
			Text title = prefabObj.transform.GetChild(0).GetComponent<Text>();
			// Row child layout assumed here: 0 title, 1 bar background holding the fill, 2
			// progress text, 3 claim button, 4 claimed-mask image.
			title.text = LocaleHelper.Instance.GetLocalizedValue(jsonAchievementComponent.rearrangedList[i].title);

			Text progressStringText = prefabObj.transform.GetChild(2).GetComponent<Text>();
			float currentprogress = jsonAchievementComponent.rearrangedList[i].currentprogress;
			float finishProgress = jsonAchievementComponent.rearrangedList[i].finishProgress;

			// check button interaction here
			Button buttonComponent = prefabObj.transform.GetChild(3).GetComponent<Button>();
			button_enlarge scalePunchScript = prefabObj.transform.GetChild(3).GetComponent<button_enlarge>();
			// Every row is reset to the claimable look first, and the checks below then turn parts
			// off, so state left from an earlier refresh never carries over.
			buttonComponent.interactable = true;
			scalePunchScript.enabled = true;
			prefabObj.transform.GetChild(4).GetComponent<Image>().enabled = false;

			if (currentprogress >= finishProgress) {
				// Progress past the target is clamped for display only, so 7 of 5 shows as "5/5"
				// and fills the whole bar.
				currentprogress = finishProgress;
				if (jsonAchievementComponent.rearrangedList[i].obtainedRewards == 1) {
					buttonComponent.interactable = false;
					scalePunchScript.enabled = false;
				}
			}
			else if (currentprogress < finishProgress) {
				scalePunchScript.enabled = false;
			}
			progressStringText.text = currentprogress.ToString() + "/" + finishProgress.ToString();

			// For example, 3 of 10 with a 200-unit default bar gives a ratio of 0.3 and a fill 60
			// units wide.
			float ratio = (currentprogress / finishProgress);

			float progressLength = ratio * progressionBarDefaultLength;

			// This test uses the raw stored values, not the clamped local, so the button stays
			// disabled until the target is really reached.
			if (jsonAchievementComponent.rearrangedList[i].currentprogress < jsonAchievementComponent.rearrangedList[i].finishProgress) {
				buttonComponent.interactable = false;
				RectTransform progressBar = prefabObj.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
				prefabObj.transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
				progressBar.sizeDelta = new Vector2(progressLength, progressBar.sizeDelta.y);
			}
			else {
				prefabObj.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(progressionBarDefaultLength, prefabObj.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().sizeDelta.y);
				prefabObj.transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
			}

			// A claimed reward shows the mask and the overlay whether or not the progress branch
			// above hid the overlay.
			if (jsonAchievementComponent.rearrangedList[i].obtainedRewards == 1) {
				prefabObj.transform.GetChild(4).GetComponent<Image>().enabled = true;
				prefabObj.transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
			}

			string rewardId = jsonAchievementComponent.rearrangedList[i].id;
			string rewardType = jsonAchievementComponent.rearrangedList[i].rewardType;
			int rewardValue = jsonAchievementComponent.rearrangedList[i].rewardValue;
			Debug.Log("child 3 =  " + prefabObj.transform.GetChild(3).GetChild(0).name);
			prefabObj.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "+" + rewardValue.ToString();
			prefabObj.transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>().text = "+" + rewardValue.ToString();
			
			// reset the button onclick attribute first
			buttonComponent.onClick.RemoveAllListeners();
			// The lambda captures locals declared inside this iteration, so each button claims its
			// own row's reward.
			buttonComponent.onClick.AddListener(() => { triggerRewardButton(buttonComponent, prefabObj.transform.GetChild(4).GetComponent<Image>(), rewardId, rewardType, rewardValue); } );
			// update badge status
			checkTriggerBadgeCondition();
		}
	}

	/// <summary>
	/// Stacks the rows from the top of the content and sizes the content to fit them. With a row
	/// height of 100, three rows and a spacing of 25, the height is 350 and the rows are centred at
	/// 125, 0 and -125.
	/// </summary>
	private void positionAchievement() {
		Debug.Log("positionAchievement");
		var currentOffset = 0f;
		var totalContentHeight = 0f;
		if (jsonAchievementComponent.rearrangedList.Count > 0) {
			Debug.Log("count yes = " + jsonAchievementComponent.achievementList.Count);
			// get dimension of the achievement panel, all prefabs are the same dimension now
			totalContentHeight = cScrollViewContainer.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y * jsonAchievementComponent.rearrangedList.Count + (spacing * (jsonAchievementComponent.rearrangedList.Count - 1));
		}
		else {
			Debug.Log("count no = " + jsonAchievementComponent.achievementList.Count);
		}

		RectTransform scrollviewContent = cScrollViewContainer.GetComponent<RectTransform>();
		scrollviewContent.sizeDelta = new Vector2(scrollviewContent.sizeDelta.x, totalContentHeight);

		// Rows are placed in achievementList order and matched to children by name, so this order
		// can differ from the row order used by updateAchievement.
		for (int i = 0; i < jsonAchievementComponent.achievementList.Count; i ++) {
			foreach (Transform child in cScrollViewContainer.transform){
				if (jsonAchievementComponent.achievementList[i].id == child.name) {
					RectTransform achievementPos = child.GetComponent<RectTransform>();
					float achievementHeight = achievementPos.sizeDelta.y;
					var yPos = currentOffset + totalContentHeight / 2 - achievementHeight / 2;
					achievementPos.anchoredPosition = new Vector2(0, yPos);
					currentOffset -= achievementHeight + spacing;
				}
			}
		}
	}

	/// <summary>
	/// Shows the badge when at least one achievement has reached its target but its reward has not
	/// been claimed.
	/// </summary>
	private void checkTriggerBadgeCondition() {
		int count = 0;
		for (int i = 0; i < jsonAchievementComponent.rearrangedList.Count; i++) {
			if (jsonAchievementComponent.rearrangedList[i].currentprogress >= jsonAchievementComponent.rearrangedList[i].finishProgress && jsonAchievementComponent.rearrangedList[i].obtainedRewards == 0) {
				count++;
			}
		}
		if (count > 0) {
			badgeImage.enabled = true;
		}
		else {
			badgeImage.enabled = false;
		}
	}

	/// <summary>
	/// Does nothing while any popup is marked open in mapUI.
	/// </summary>
	public void enablePopup() {
		if (mapScript.numOfPopupEnabled == 0) {
			jsonAchievementComponent.sortList();
			updateAchievement();

			mapScript.numOfPopupEnabled = 1;
			// Raises this canvas above its resting order of 10, which resetPopup restores.
			canvasComponent.sortingOrder = 11;
			sfxScript.playSound("MenuClose", false);

			achievementTagButton.interactable = false;

			// dim the background
			dimbackgroundImage.enabled = true;
			dimbackgroundAnimator.Play(fadeInAnimationName);

			// Devices whose model is not "iPad", or runs with no DeviceManager, get the iPhone
			// slide animation.
			if (deviceCheckComponent == null || deviceCheckComponent.modelNumber != "iPad") {
				panelAnimator.GetComponent<Animator>().Play(iPhoneSlideUpAnimeName);
			}
			else {
				panelAnimator.GetComponent<Animator>().Play(iPadSlideUpAnimeName);
			}
			characterClose.interactable = true;
		}
	}

	public void disablePopup() {
		sfxScript.playSound("MenuClose", false);
		characterClose.interactable = false;
		dimbackgroundAnimator.Play(fadeOutAnimationName);
		if (deviceCheckComponent == null || deviceCheckComponent.modelNumber != "iPad") {
			panelAnimator.Play(iPhoneSlideDownAnimeName);
		}
		else {
			panelAnimator.Play(iPadSlideDownAnimeName);
		}
		
		// The wait uses the length of the controller's first clip, whichever slide-down state was
		// played.
		StartCoroutine(resetPopup(panelAnimator.runtimeAnimatorController.animationClips[0].length));
	}

	/// <summary>
	/// Restores the closed state once the slide-out has had time to finish, which lets the tag
	/// button and other popups work again.
	/// </summary>
	IEnumerator resetPopup(float waitTime) {
    // yield on a new YieldInstruction that waits for waitTime seconds.
    yield return new WaitForSeconds(waitTime);

    Debug.Log("reset character popup");
    achievementTagButton.interactable = true;
    canvasComponent.sortingOrder = 10;
    mapScript.numOfPopupEnabled = 0;
	dimbackgroundImage.enabled = false;
	removeAchievements();
  }

  /// <summary>
  /// The claim is recorded and the rows are refreshed before the payout, so the row no longer shows
  /// as claimable by the time the reward animation plays.
  /// </summary>
  private void triggerRewardButton(Button btnComponent, Image maskImage, string id, string rewardType, int rewardValue) {
  	jsonAchievementComponent.rewardCollected(id);
  	jsonAchievementComponent.sortList();
  	createAchievementPrefabs();
	positionAchievement();
	updateAchievement();
	checkTriggerBadgeCondition();
  	
  	rewardAnimeComponent.playScaleUpAnimation(rewardType, rewardValue);

  	Debug.Log("btnComponent = " + btnComponent);
  	Debug.Log(rewardType + " = + " + rewardValue);
  	// Only "Coin" and "Heart" pay out, and any other reward type is logged after the claim has
  	// already been recorded.
  	switch (rewardType) {
  		case "Coin":
  			Debug.Log("give " + rewardValue + " to player");
  			playerManagerComponent.modifyCurrency(rewardValue);
  			mapUiComponent.updateCurrencyText();
  			break;
  		case "Heart":
  			playerManagerComponent.adjustPlayerHearts(rewardValue, true);
  			mapUiComponent.updateHeartIcons();
  			break;
  		default:
  			Debug.Log("mapSceneAchievementPopup - triggerRewardButton: unable to idenitify " + rewardType);
  			break;
  	}
  }
}
