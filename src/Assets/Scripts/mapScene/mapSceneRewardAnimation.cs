/*
 * Shows a reward on the map. playScaleUpAnimation picks the icon from the reward type, sets the
 * "+amount" label, activates rewardObj and plays its scale-up state. A coroutine then hides the
 * object once the length of the controller's first clip has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Shows a collected reward on the map: its icon with "+amount" scales up, then hides.
public class mapSceneRewardAnimation : MonoBehaviour {

	public GameObject rewardObj;
	public Image rewardIcon;
	public Text rewardAmountText;

	public Sprite heartSprite;
	public Sprite coinSprite;
	public Sprite basketSprite;

	private string scaleUpAnimationName = "reward_scale_up";

	public void playScaleUpAnimation(string rewardType, int amount) {
		Debug.Log("mapSceneRewardAnimation: " + rewardType + " +" + amount);
		if (rewardType == "Heart") {
			rewardIcon.sprite = heartSprite;
		} else if (rewardType == "Coin") {
			rewardIcon.sprite = coinSprite;
		} else {
			rewardIcon.sprite = basketSprite;
		}
		rewardAmountText.text = "+" + amount;

		rewardObj.SetActive(true);
		Animator rewardAnimation = rewardObj.GetComponent<Animator>();
		rewardAnimation.Play(scaleUpAnimationName);
		// Cancels any earlier pending hide, so a reward shown again during the wait is not hidden
		// early by the old timer.
		StopAllCoroutines();
		StartCoroutine(hideReward(rewardAnimation.runtimeAnimatorController.animationClips[0].length));
	}

	private IEnumerator hideReward(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		rewardObj.SetActive(false);
	}
}
