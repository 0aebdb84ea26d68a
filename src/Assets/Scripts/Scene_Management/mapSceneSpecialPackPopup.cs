using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The starter-pack offer (the 2018 Easter starter pack), opened once by mapUI.checkPopupSequences
// when MainLevelUnlocked reaches 8. It only shows the offer: the pack is a paid product and no
// purchase of it is wired here, so nothing is credited and Obtained2018EasterStarterPack is not set.
// Its close button calls disablePopup(); after the fade the popup queue continues.
public class mapSceneSpecialPackPopup : MonoBehaviour {

    public mapUI mapUIScript;
    public sfxController sfxScript;

    public Image dimBackgroundImage;
    public Animator dimBackgroundAnimator;
    public Animator panelAnimator;
    public Button closeButton;

    private string fadeInAnimationName = "map_background_fade_in";
    private string fadeOutAnimationName = "map_background_fade_out";
    private string slideInAnimationName = "Panel-popin";
    private string slideOutAnimationName = "Panel-popout";

    private bool popupShowing;

    public void enablePopup() {
        if (popupShowing) {
            return;
        }
        findMapUI();

        popupShowing = true;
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
        if (closeButton != null) {
            closeButton.interactable = true;
        }
        Debug.Log("mapSceneSpecialPackPopup: starter pack offer shown");
    }

    // close button
    public void disablePopup() {
        if (!popupShowing) {
            return;
        }
        if (closeButton != null) {
            closeButton.interactable = false;
        }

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

    private IEnumerator resetPopup(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        popupShowing = false;
        mapUIScript.numOfPopupEnabled--;
        if (dimBackgroundImage != null) {
            dimBackgroundImage.enabled = false;
        }
        gameObject.SetActive(false);

        mapUIScript.checkPopupSequences();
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
