/*
 * Opens and closes the map gallery panel with fade and slide animations, taking over mapUI's popup
 * counter while it is shown and giving the counter back after the slide-out clip finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapSceneGalleryPopup : MonoBehaviour {

	public string notes;

	public mapUI mapScript;
	public Button characterSelectionTagButton;

	public bool playingAnimation;

	public GameObject galleryPageTag;

	public GameObject galleryDimBackground;
	public GameObject galleryPanel;
	public GameObject galleryClose;
	
	public sfxController sfxScript;
	

	private string fadeInAnimationName = "map_background_fade_in";
	private string fadeOutAnimationName = "map_background_fade_out";
	private string slideInAnimationName = "Panel-popin";
	private string slideOutAnimationName = "Panel-popout";

	void Start () {

	}

	public void enablePopup() {
		// Opens only when no other popup is counted and the tag button is clickable. Setting the
		// button non-interactable stops a second opening.
		if (mapScript.numOfPopupEnabled == 0 && characterSelectionTagButton.interactable) 
        {
			sfxScript.playSound("MenuClose", false);
			mapScript.numOfPopupEnabled = 1;
			// Lifts the canvas above others while open; resetPopup sets it back to 10.
			GetComponent<Canvas>().sortingOrder = 11;
			characterSelectionTagButton.interactable = false;
			galleryDimBackground.GetComponent<Image>().enabled = true;

			galleryDimBackground.GetComponent<Animator>().Play(fadeInAnimationName);
			galleryPanel.GetComponent<Animator>().Play(slideInAnimationName);
        }
	}

	public void disablePopup() {
		sfxScript.playSound("MenuClose", false);
		galleryDimBackground.GetComponent<Animator>().Play(fadeOutAnimationName);
		Animator galleryPanelAnimation = galleryPanel.GetComponent<Animator>();	
		galleryPanelAnimation.Play(slideOutAnimationName);

		// The reset waits for the length of the panel controller's first clip before restoring the
		// button, counter and dim background.
		StartCoroutine(resetPopup(galleryPanelAnimation.runtimeAnimatorController.animationClips[0].length));
		
	}

	private IEnumerator resetPopup(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		GetComponent<Canvas>().sortingOrder = 10;
		characterSelectionTagButton.interactable = true;
		mapScript.numOfPopupEnabled = 0;
		galleryDimBackground.GetComponent<Image>().enabled = false;
	}

	/// <summary>
	/// Only plays a sound.
	/// </summary>
	public void zoomImage() {
		sfxScript.playSound("MenuClose", false);
	}

}
