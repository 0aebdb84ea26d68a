using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Asks the player for a store review after some levels have been played.
// basicSettings.calculatePlayCount adds 1 to PlayerPrefs "triggerUserReviewCountdown" at each level start,
// but only while that key exists and "enableUserReview" is 1; this popup creates both keys the first time
// it is asked, shows itself once the countdown reaches levelsBeforeReview, and its buttons record the answer:
// rate -> enableUserReview = 0 (never ask again; there is no store review call here),
// later -> triggerUserReviewCountdown = 0 (ask again after levelsBeforeReview more levels).
// After closing, the map's popup queue continues (mapUI.checkPopupSequences).
public class mapScenePlayerReviewPopup : MonoBehaviour {

    public int levelsBeforeReview = 5;

    public mapUI mapUIScript;
    public sfxController sfxScript;

    public Image dimBackgroundImage;
    public Animator dimBackgroundAnimator;
    public Animator panelAnimator;
    public Button rateButton;
    public Button laterButton;

    private string enableUserReviewKey = "enableUserReview";
    private string reviewCountdownKey = "triggerUserReviewCountdown";

    private string fadeInAnimationName = "map_background_fade_in";
    private string fadeOutAnimationName = "map_background_fade_out";
    private string slideInAnimationName = "Panel-popin";
    private string slideOutAnimationName = "Panel-popout";

    private bool popupShowing;
    private bool popupClosing;

    public bool checkReviewPopupConditions() {
        // the first time: ask for reviews and start counting played levels
        if (!PlayerPrefs.HasKey(enableUserReviewKey)) {
            PlayerPrefs.SetInt(enableUserReviewKey, 1);
        }
        if (!PlayerPrefs.HasKey(reviewCountdownKey)) {
            PlayerPrefs.SetInt(reviewCountdownKey, 0);
        }

        if (popupShowing) {
            return false;
        }
        if (PlayerPrefs.GetInt(enableUserReviewKey) != 1) {
            return false;
        }
        return PlayerPrefs.GetInt(reviewCountdownKey) >= levelsBeforeReview;
    }

    public void triggerPopup(bool triggerOn) {
        if (triggerOn) {
            if (popupShowing) {
                return;
            }
            findMapUI();

            popupShowing = true;
            popupClosing = false;
            gameObject.SetActive(true);
            mapUIScript.numOfPopupEnabled++;

            playSound();

            if (dimBackgroundImage != null) {
                dimBackgroundImage.enabled = true;
            }
            if (dimBackgroundAnimator != null) {
                dimBackgroundAnimator.Play(fadeInAnimationName);
            }
            if (panelAnimator != null) {
                panelAnimator.Play(slideInAnimationName);
            }
            setButtonsInteractable(true);
            Debug.Log("mapScenePlayerReviewPopup: asking for a review after " + PlayerPrefs.GetInt(reviewCountdownKey) + " levels");
        }
        else {
            if (!popupShowing || popupClosing) {
                return;
            }
            popupClosing = true;
            setButtonsInteractable(false);

            playSound();

            float waitTime = 0f;
            if (dimBackgroundAnimator != null) {
                dimBackgroundAnimator.Play(fadeOutAnimationName);
                waitTime = clipLength(dimBackgroundAnimator, fadeOutAnimationName, 1);
            }
            if (panelAnimator != null) {
                panelAnimator.Play(slideOutAnimationName);
                float panelTime = clipLength(panelAnimator, slideOutAnimationName, 0);
                if (panelTime > waitTime) {
                    waitTime = panelTime;
                }
            }

            StartCoroutine(resetPopup(waitTime));
        }
    }

    // "rate" button
    public void rateGame() {
        if (!popupShowing || popupClosing) {
            return;
        }
        PlayerPrefs.SetInt(enableUserReviewKey, 0);
        Debug.Log("mapScenePlayerReviewPopup: player chose to rate the game (no store review is available here)");
        triggerPopup(false);
    }

    // "later" button
    public void remindLater() {
        if (!popupShowing || popupClosing) {
            return;
        }
        PlayerPrefs.SetInt(reviewCountdownKey, 0);
        Debug.Log("mapScenePlayerReviewPopup: review postponed for " + levelsBeforeReview + " levels");
        triggerPopup(false);
    }

    private IEnumerator resetPopup(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        popupShowing = false;
        popupClosing = false;
        mapUIScript.numOfPopupEnabled--;
        if (dimBackgroundImage != null) {
            dimBackgroundImage.enabled = false;
        }
        gameObject.SetActive(false);

        mapUIScript.checkPopupSequences();
    }

    private void setButtonsInteractable(bool interactable) {
        if (rateButton != null) {
            rateButton.interactable = interactable;
        }
        if (laterButton != null) {
            laterButton.interactable = interactable;
        }
    }

    private void findMapUI() {
        if (mapUIScript == null) {
            mapUIScript = GameObject.Find("Map").GetComponent<mapUI>();
        }
        if (sfxScript == null) {
            sfxScript = mapUIScript.sfxScript;
        }
    }

    private void playSound() {
        if (sfxScript != null) {
            sfxScript.playSound("MenuClose", false);
        }
    }

    // length of the clip named like the state; the neighbours' clip index when no clip has that name
    private float clipLength(Animator animator, string clipName, int fallbackIndex) {
        if (animator.runtimeAnimatorController == null) {
            return 0f;
        }
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
        if (clips == null || clips.Length == 0) {
            return 0f;
        }
        foreach (AnimationClip clip in clips) {
            if (clip != null && clip.name == clipName) {
                return clip.length;
            }
        }
        if (fallbackIndex >= clips.Length) {
            fallbackIndex = clips.Length - 1;
        }
        return clips[fallbackIndex].length;
    }
}
