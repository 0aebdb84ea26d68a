/*
 * Opens and closes the starter-pack panel over a dimmed map. enablePopup adds one to
 * mapUI.numOfPopupEnabled and starts the fade and slide-in. disablePopup plays the reverse
 * animations, then a coroutine removes the popup from the count, hides it and lets mapUI run its
 * next popup check. It keeps no open flag, so each enablePopup must be matched by one disablePopup
 * for the count to return to its earlier value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The starter-pack offer popup (shown only: no purchase of the pack is wired).
public class mapSceneSpecialPackPopup : MonoBehaviour {

    public mapUI mapUIScript;
    public sfxController sfxScript;

    public Image dimBackgroundImage;
    public Animator dimBackgroundAnimator;
    public Animator panelAnimator;

    private string fadeInAnimationName = "map_background_fade_in";
    private string fadeOutAnimationName = "map_background_fade_out";
    private string slideInAnimationName = "Panel-popin";
    private string slideOutAnimationName = "Panel-popout";

    public void enablePopup() {
        sfxScript.playSound("MenuClose", false);
        gameObject.SetActive(true);
        mapUIScript.numOfPopupEnabled++;
        dimBackgroundImage.enabled = true;
        dimBackgroundAnimator.Play(fadeInAnimationName);
        panelAnimator.Play(slideInAnimationName);
        Debug.Log("mapSceneSpecialPackPopup: starter pack offer shown");
    }

    public void disablePopup() {
        sfxScript.playSound("MenuClose", false);
        dimBackgroundAnimator.Play(fadeOutAnimationName);
        panelAnimator.Play(slideOutAnimationName);
        // The panel stays active for the length of the controller's first clip, so the closing
        // animations can play.
        StartCoroutine(resetPopup(panelAnimator.runtimeAnimatorController.animationClips[0].length));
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
