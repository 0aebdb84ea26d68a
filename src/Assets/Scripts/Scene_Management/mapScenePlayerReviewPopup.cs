/*
 * Shows a map popup asking for a store review once the counter under triggerUserReviewCountdown
 * reaches levelsBeforeReview, and stops asking for good once the player picks "rate".
 * checkReviewPopupConditions seeds the two keys on first use and reports whether to show.
 * triggerPopup opens or closes the dim background and the panel, counting itself in
 * mapUI.numOfPopupEnabled. Closing waits for an animation's length before hiding and letting mapUI
 * run its next popup check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Asks the player for a store review after levelsBeforeReview levels.
public class mapScenePlayerReviewPopup : MonoBehaviour {

    public int levelsBeforeReview = 5;

    public mapUI mapUIScript;
    public sfxController sfxScript;

    public Image dimBackgroundImage;
    public Animator dimBackgroundAnimator;
    public Animator panelAnimator;

    private string enableUserReviewKey = "enableUserReview";
    private string reviewCountdownKey = "triggerUserReviewCountdown";

    private string fadeInAnimationName = "map_background_fade_in";
    private string fadeOutAnimationName = "map_background_fade_out";
    private string slideInAnimationName = "Panel-popin";
    private string slideOutAnimationName = "Panel-popout";

    private bool popupShowing;

    public bool checkReviewPopupConditions() {
        // First call: reviews enabled (1) and counter at 0, so the popup cannot show until the
        // count is raised.
        if (!PlayerPrefs.HasKey(enableUserReviewKey)) {
            PlayerPrefs.SetInt(enableUserReviewKey, 1);
            PlayerPrefs.SetInt(reviewCountdownKey, 0);
        }
        // With levelsBeforeReview 5, a counter of 5 or more returns true, but only while no popup
        // is open and reviews are enabled.
        return !popupShowing && PlayerPrefs.GetInt(enableUserReviewKey) == 1
            && PlayerPrefs.GetInt(reviewCountdownKey) >= levelsBeforeReview;
    }

    public void triggerPopup(bool triggerOn) {
        // Repeated requests for the current state do nothing, so numOfPopupEnabled changes once
        // per open and once per close.
        if (triggerOn == popupShowing) {
            return;
        }
        popupShowing = triggerOn;
        sfxScript.playSound("MenuClose", false);
        if (triggerOn) {
            gameObject.SetActive(true);
            mapUIScript.numOfPopupEnabled++;
            dimBackgroundImage.enabled = true;
            dimBackgroundAnimator.Play(fadeInAnimationName);
            panelAnimator.Play(slideInAnimationName);
            Debug.Log("mapScenePlayerReviewPopup: asking for a review after " + PlayerPrefs.GetInt(reviewCountdownKey) + " levels");
        } else {
            dimBackgroundAnimator.Play(fadeOutAnimationName);
            panelAnimator.Play(slideOutAnimationName);
            // Hiding is delayed by the length of the controller's first animation clip.
            StartCoroutine(resetPopup(panelAnimator.runtimeAnimatorController.animationClips[0].length));
        }
    }

    // "rate" button
    public void rateGame() {
        // Setting 0 makes checkReviewPopupConditions return false from now on.
        PlayerPrefs.SetInt(enableUserReviewKey, 0);
        Debug.Log("mapScenePlayerReviewPopup: the player chose to rate the game");
        triggerPopup(false);
    }

    // "later" button
    public void remindLater() {
        // "Later" restarts the count, so the prompt returns after another levelsBeforeReview
        // levels.
        PlayerPrefs.SetInt(reviewCountdownKey, 0);
        triggerPopup(false);
    }

    private IEnumerator resetPopup(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // The count drops before checkPopupSequences, so mapUI sees this popup as closed.
        mapUIScript.numOfPopupEnabled--;
        dimBackgroundImage.enabled = false;
        gameObject.SetActive(false);
        mapUIScript.checkPopupSequences();
    }
}
