/*
 * Runs the map scene's first-time tutorial as three steps, gift box, egg gift and character
 * selection, each saved as a PlayerPrefs flag. Start picks the first unfinished step and shows its
 * arrow, or turns the object off when MainLevelUnlocked is 1 or all three flags are set. Button
 * handlers advance tutorialType only when it matches their step, set the flag and swap the arrows.
 * checkCharacterSelectionCompletion ends the tutorial by setting None and cancelling any pending
 * arrow Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapScene_Tutorial : MonoBehaviour {
    public enum TutorialTypes { None, GiftBoxTutorial, EggGiftTutorial, CharacterSelectionTutorial, GalleryTutorial };
    public TutorialTypes tutorialType;

    public float dbAlphaColor = 175f;

    public Button giftBoxButton;
    public Button eggGiftButton;

    public Image dimBackground;
    public Color defaultDimBackgroundColor;

    public Image giftPageBgImage;
    public Animator giftPageBgAnimator;
    public Button giftPageCloseButtonObject;
    public GameObject giftBoxArrowIndicatorObj;
    public GameObject eggGiftArrowIndicatorObj;


    public Image characterPageBgImage;
    public Animator characterPageBgAnimator;
    public GameObject characterArrow1;

    private string tutorialLayer = "TutorialPage";
    private string frontUILayer = "FrontUI";

    public Canvas giftCanvas;
    public Canvas notificationCanvas;

    public Canvas characterSelectionCanvas;

    public Canvas galleryCanvas;

    public mapUI mapUIComponent;
    public mapSceneGiftPopup mapSceneGiftPopupComponent;

    public Animator characterPageSlideAnimator;
    public GameObject characterArrow2;

    void Awawke() {

    }
    void Start() {
        // Missing keys read as 0, so a fresh install starts at the gift box step.
        if (PlayerPrefs.GetInt("MainLevelUnlocked") == 1) {
            this.gameObject.SetActive(false);
        } else {
            // set tutorial type

            if (PlayerPrefs.GetInt("CompletedGiftBoxTutorial") == 0) {
                tutorialType = TutorialTypes.GiftBoxTutorial; // need to click the gift box button
                mapSceneGiftPopupComponent.firstDrawAvailability = true;
				giftBoxArrowIndicatorObj.SetActive (true);
            } else if (PlayerPrefs.GetInt("CompletedEggGiftTutorial") == 0) {
			    checkEggGiftCompletion ();// need to click the egg holder button
                tutorialType = TutorialTypes.EggGiftTutorial;
				eggGiftArrowIndicatorObj.SetActive (true);
            } else if (PlayerPrefs.GetInt("CompletedCharacterSelectionTutorial") == 0) {
                tutorialType = TutorialTypes.CharacterSelectionTutorial;
                characterArrow1.SetActive(true);
                characterArrow1.GetComponent<Animator>().Play("tutorial_ArrowVertical1");
            } else {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// On restores the default dim color and blocks raycasts so taps do not reach the UI behind it;
    /// off makes it transparent and lets taps through.
    /// </summary>
    private void triggerDimBackground(bool triggerOn) {
        if (triggerOn) {
            dimBackground.color = defaultDimBackgroundColor;
            dimBackground.raycastTarget = true;
        } else {
            dimBackground.color = new Color(0, 0, 0, 0);
            dimBackground.raycastTarget = false;
        }
    }

    /// <summary>
    /// Completes the gift box step only while it is current; the egg arrow appears later, through
    /// completedGiftBoxTutorial.
    /// </summary>
    public void triggerGiftBoxButton() {
        if (tutorialType == TutorialTypes.GiftBoxTutorial) {
            PlayerPrefs.SetInt("CompletedGiftBoxTutorial", 1);
            tutorialType = TutorialTypes.EggGiftTutorial;
			giftBoxArrowIndicatorObj.SetActive (false);
        }
    }


    public void triggerEggGiftButton() {
		Debug.Log("triggerEggGiftButton_1");
        if (tutorialType == TutorialTypes.EggGiftTutorial) {
			Debug.Log("triggerEggGiftButton_2");

            PlayerPrefs.SetInt("CompletedEggGiftTutorial", 1);
            tutorialType = TutorialTypes.CharacterSelectionTutorial;
			eggGiftArrowIndicatorObj.SetActive (false);
        }

    }

    /// <summary>
    /// Shows the egg arrow only when the egg gift step is now current.
    /// </summary>
    public void completedGiftBoxTutorial() {
        if (tutorialType == TutorialTypes.EggGiftTutorial) {
			eggGiftArrowIndicatorObj.SetActive (true);
        }

    }

	/// <summary>
	/// Asks the gift popup to check whether the player can afford a skin, only once the egg
	/// tutorial is done.
	/// </summary>
	public void checkEggGiftCompletion(){
		if (PlayerPrefs.GetInt ("CompletedEggGiftTutorial") == 1) {
			mapSceneGiftPopupComponent.hasEnoughCurrencyToBuySkin ();
		}
	}

    public void completedEggGiftTutorial() {
        if (tutorialType == TutorialTypes.CharacterSelectionTutorial) {
		    eggGiftArrowIndicatorObj.SetActive (false);// no more arrow indicator for the gift page
        }
    }

    /// <summary>
    /// During the character selection step, makes the gift box button usable again and replays the
    /// first character arrow.
    /// </summary>
    public void triggerEggGiftSelectButton() {
        if (tutorialType == TutorialTypes.CharacterSelectionTutorial) {
			Debug.Log ("lock");
			giftBoxButton.interactable = true;

            characterArrow1.SetActive(true);
            characterArrow1.GetComponent<Animator>().Play("tutorial_ArrowVertical1");
        }
    }

    public void triggerCharacterSelectionButton() {


		if (tutorialType == TutorialTypes.CharacterSelectionTutorial) {
			PlayerPrefs.SetInt("CompletedCharacterSelectionTutorial", 1);
			characterArrow1.SetActive(false);
			// Shows the second arrow 0.5 seconds before the slide animation's first clip ends,
			// e.g. a 1.2 second clip gives a 0.7 second delay.
			Invoke ("activateArrow", characterPageSlideAnimator.runtimeAnimatorController.animationClips [0].length-0.5f);
		}
    }

	private void activateArrow(){
		characterArrow2.SetActive (true);
		characterArrow2.GetComponent<Animator>().Play("tutorial_ArrowVertical2");
	}

    public void checkCharacterSelectionCompletion() {
        

        if (tutorialType == TutorialTypes.CharacterSelectionTutorial) {

            
            tutorialType = TutorialTypes.None;
            // With no argument this cancels every pending Invoke on this component, including
            // activateArrow.
            CancelInvoke();



            giftPageBgAnimator.enabled = true;
            characterPageBgAnimator.enabled = true;

			if (characterArrow2.gameObject.activeSelf == true) {
				characterArrow2.SetActive (false);
			}
        }
    }
}
