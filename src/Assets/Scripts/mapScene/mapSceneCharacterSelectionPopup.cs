/*
 * Runs the map scene's character skin picker, a horizontal scroll list of skin icons built from
 * player progress. The icon nearest a center marker is enlarged and snapped into place.
 * enablePopup opens the panel, builds the icons through loadCharacterSkin, fills the unlock
 * counter and refreshes the labels. disablePopup plays the closing animations, and a coroutine
 * later restores the buttons and destroys the icons. Each icon's tint is its only state:
 * activeColor means selected, inactiveColor means unlocked but unselected, and any other tint is
 * read as locked. triggerSkin changes that tint after asking the progress script to change the
 * saved selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapSceneCharacterSelectionPopup : MonoBehaviour
{
    /// <summary>
    /// Chooses which end of the freshly built list loadCharacterSkin centers: fromFirst centers
    /// child 0, fromLast centers the last child.
    /// </summary>
    public enum characterSkinDisplay
    {
        fromFirst,
        fromLast
    }

    [Header("General")]
    public Text character;
    public characterSkinDisplay characterSkinFocus;

    [Header("Settings")]
    private bool enableSnapping;
    public float snapSpeed = 0.2f;
    public string notes;

    [Header("Scene Component")]
    public mapUI mapScript;

    [Header("Button")]
    public Button achievementTagButton;
    public bool playingAnimation;
    public Button characterPageTag;

    [Header("Popup Item")]
    public GameObject characterDimBackground;
    public GameObject characterPanel;
    public Button selectButton;
    public Text selectButtonText;
    public Button characterClose;

    [Header("Speech Bubble")]
    public GameObject characterSpeechBubble;
    public Text speechTextGreeting;

    [Header("ScrollView")]
    public GameObject cScrollViewContainer;
    public GameObject cScrollViewCenterPoint;
    public GameObject cTargetLocation;
    /// <summary>
    /// The icon nearest the center marker, recomputed every frame by
    /// getCharacterIconClosestToCenter; it is null when the container has no children.
    /// </summary>
    private GameObject targetCharacterSkin;
    /// <summary>
    /// Tint for locked skins. Because updatePopupContents reads any tint other than activeColor or
    /// inactiveColor as locked, this color must differ from both.
    /// </summary>
    public Color unavailableColor;
    public GameObject defaultSkin;
    public GameObject characterSkinPrefab;

    [Header("Animation")]
    private string fadeInAnimationName = "map_background_fade_in";
    private string fadeOutAnimationName = "map_background_fade_out";
    private string iPhoneSlideUpAnimeName = "Map_iPhoneSlideUp";
    private string iPhoneSlideDownAnimeName = "Map_iPhoneSlideDown";
    private string iPadSlideUpAnimeName = "Map_iPadSlideUp";
    private string iPadSlideDownAnimeName = "Map_iPadSlideDown";

    private jsonProgression playerProgressScript;
    public sfxController sfxScript;

    private Canvas canvasComponent;

    /// <summary>
    /// Optional; when DeviceManager is absent, the iPhone slide animations are used.
    /// </summary>
    private GameObject deviceCheckObj;
    private DeviceCheck deviceCheckComponent;

    public ScrollRect scrollRectComponent;

    private string characterSkinPath = "Graphics/03_Map_CharacterSelection/";

    private float newPosX;
    private float theTime;
    /// <summary>
    /// World-space x distance at which an icon has shrunk to default scale. An icon 2 units from
    /// center gives rate 0.5 and scale 0.35.
    /// </summary>
    private float maxDistance = 4.0f;
    /// <summary>
    /// Padding in container units, added on both sides of the row's width and before the first
    /// icon.
    /// </summary>
    private float boundries = 85.0f;
    private float distanceFromCenterPoint;
    /// <summary>
    /// Icons lerp from 0.5 at the center marker down to 0.2 at maxDistance. Layout slots are sized
    /// for the 0.5 scale.
    /// </summary>
    private float cSkinDefaultScale = 0.2f;
    private float cSkinTargetScale = 0.5f;
    /// <summary>
    /// Tints are compared with == to decide an icon's state, so they must be set exactly from these
    /// fields.
    /// </summary>
    private Color activeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private Color inactiveColor = new Color(0.35f, 0.35f, 0.35f, 1.0f);
    /// <summary>
    /// theTime advances by deltaTime / 0.5, so a snap completes in about half a second.
    /// </summary>
    private float timeToReachTarget = 0.5f;
    private bool isActiveSkin;
    /// <summary>
    /// Lets the speech bubble text be rerolled only when the centered icon changes, not on every
    /// refresh.
    /// </summary>
    private GameObject previousCharacterSkin;

    //Unlock Skin Text
    private int numOfSkinUnlocked;
    private int sumOfAllSkins;
    private string unlockedSkinString;
    public Text skinUnlockedText;

    //Tick
    public GameObject tickPrefab;
    public Text skinName;
    private Animator tickAnimator;
    /// <summary>
    /// Taken from the prefab's tick child so that ticks scaled to zero by triggerSkin can be
    /// restored.
    /// </summary>
    private Vector2 tickDefaultScale;

    /// <summary>
    /// Resolves scene objects by name. The object "playerProgression" must exist, while
    /// DeviceManager may be missing.
    /// </summary>
    void Start()
    {
        //get script path reference
        playerProgressScript = GameObject.Find("playerProgression").GetComponent<jsonProgression>();

        //get component
        canvasComponent = GetComponent<Canvas>();
        tickDefaultScale = characterSkinPrefab.transform.GetChild(0).localScale;

        //get device model
        deviceCheckObj = GameObject.Find("DeviceManager");
        if (deviceCheckObj != null)
        {
            deviceCheckComponent = deviceCheckObj.GetComponent<DeviceCheck>();
        }

        //set default text
        character.text = LocaleHelper.Instance.GetLocalizedValue("Characters");
    }

    /// <summary>
    /// Does nothing while the container is empty, so the picker only reacts after loadCharacterSkin
    /// has added icons.
    /// </summary>
    void Update()
    {
        if (cScrollViewContainer.transform.childCount > 0)
        {
           // Runs before touch handling, so the snap and the labels always use this frame's
           // nearest icon.
           getCharacterIconClosestToCenter();

            //test locking scrollview
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                // While dragging, snapping is off and the labels follow whichever icon passes the
                // center.
                if (touch.phase == TouchPhase.Moved)
                {
                    enableSnapping = false;
                    updatePopupContents();
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    // Resetting theTime makes the next snap start a fresh lerp from zero.
                    enableSnapping = true;
                    theTime = 0;
                    enableSnapping = true;
                }
            }

            //determine if adjustment is needed
            if (enableSnapping == true)
            {
                Debug.Log("velocity = " + scrollRectComponent.velocity);
                // Snapping waits until the ScrollRect's inertia slows below 250 units per second
                // in x. Until then, the labels keep updating as the list coasts.
                if (scrollRectComponent.velocity.x < 250 && scrollRectComponent.velocity.x > -250)
                {
                    triggerSnapping();
                }
                else
                {
                    updatePopupContents();
                }
            }
        }
    }

    void triggerSnapping()
    {
        //Slowly move ScrollView contents so it stays in the middle
        if (theTime < 1.0f)
        {
            // Recomputed every call, so the target stays correct if the nearest icon changes
            // mid-snap.
            distanceFromCenterPoint = cScrollViewCenterPoint.transform.position.x - targetCharacterSkin.transform.position.x;
            newPosX = cScrollViewContainer.transform.position.x + distanceFromCenterPoint;
            // Zeroing the velocity stops ScrollRect inertia from pulling against the manual move.
            scrollRectComponent.velocity = Vector2.zero;
            // Lerp runs from the current position with a growing t, so each step covers a larger
            // share of the remaining gap. At a 0.016 s frame, t rises by 0.032, reaching 1 after
            // about 31 frames.
            theTime += Time.deltaTime / timeToReachTarget;
            cScrollViewContainer.transform.position = Vector3.Lerp(cScrollViewContainer.transform.position, new Vector2(newPosX, cScrollViewContainer.transform.position.y), theTime);
        }
        else
        {
            // Once t reaches 1, the labels are refreshed and snapping stops until the next touch
            // ends.
            updatePopupContents();
            enableSnapping = false;
            
        }
    }

    /// <summary>
    /// Compares only x positions, because y is zeroed before measuring. While scanning, it also
    /// rescales every icon by its distance.
    /// </summary>
    void getCharacterIconClosestToCenter()
    {
        targetCharacterSkin = null;
        // The 0 is never used for comparison, because the first child is taken unconditionally
        // while targetCharacterSkin is null.
        float currentShortestDist = 0;

        foreach (Transform trans in cScrollViewContainer.transform)
        {
            //find the distance from object to center
            float skinDist = Vector2.Distance(new Vector2(trans.position.x, 0.0f), new Vector2(cScrollViewCenterPoint.transform.position.x, 0.0f));

            //scale object
            float rate = skinDist / maxDistance;
            rate = Mathf.Clamp01(rate);
            trans.localScale = Vector3.Lerp(new Vector2(cSkinTargetScale, cSkinTargetScale), new Vector2(cSkinDefaultScale, cSkinDefaultScale), rate);

            //get closest target and display character info
            if (targetCharacterSkin == null)
            {
                targetCharacterSkin = trans.gameObject;
                currentShortestDist = skinDist;
            }
            else if (skinDist < currentShortestDist)
            {
                // The strict < keeps the earlier child on a tie.
                targetCharacterSkin = trans.gameObject;
                currentShortestDist = skinDist;
            }
        }
    }

    /// <summary>
    /// Reads the centered icon's tint to set the button label (Deselect, Select or Locked) and the
    /// speech bubble. It shows the name localized from the icon's name with spaces turned into
    /// underscores, so "A B" is looked up as "A_B". For a locked icon, isActiveSkin keeps its last
    /// value, but isAvailable is false, so the bubble is hidden.
    /// </summary>
    void updatePopupContents()
    {
        //display info on closest character
        if (targetCharacterSkin != null)
        {
            //if is active skin from current save data
            if (targetCharacterSkin.GetComponent<Image>().color == activeColor)
            {
                // Remembered in a field so that the locked branch reuses the last value when it
                // calls characterSpeech.
                isActiveSkin = true;
                selectButtonText.text = LocaleHelper.Instance.GetLocalizedValue("Deselect");

                //change speech background according to current active state
                if (targetCharacterSkin != previousCharacterSkin)
                {
                    characterSpeech(isActiveSkin, true);     
                }  
                
            }
            //for inactive skins from current save data
            else if (targetCharacterSkin.GetComponent<Image>().color == inactiveColor)
            {
                isActiveSkin = false;
                // Hides the tick and restores its scale, so a later select animates from the
                // default size.
                targetCharacterSkin.transform.GetChild(0).GetComponent<Image>().enabled = false;
                targetCharacterSkin.transform.GetChild(0).transform.localScale = tickDefaultScale;
                selectButtonText.text = LocaleHelper.Instance.GetLocalizedValue("Select");
                //change speech background according to current active state
                if (targetCharacterSkin != previousCharacterSkin)
                {
                    characterSpeech(isActiveSkin, true);
                }
            }
            else
            {
                targetCharacterSkin.transform.GetChild(0).GetComponent<Image>().enabled = false;
                targetCharacterSkin.transform.GetChild(0).transform.localScale = tickDefaultScale;
                selectButtonText.text = LocaleHelper.Instance.GetLocalizedValue("Locked");
                //change speech background according to current active state
                if (targetCharacterSkin != previousCharacterSkin)
                {
                    characterSpeech(isActiveSkin, false);
                }
            }

            //update character name
            skinName.text = LocaleHelper.Instance.GetLocalizedValue(targetCharacterSkin.name.Replace(' ', '_')); 

            //update previous skin as closest skin
            previousCharacterSkin = targetCharacterSkin;
        }
        else
        {
            // With no centered icon, the name is cleared and the button label comes from the first
            // child's tint.
            skinName.text = string.Empty;
            speechTextGreeting.text = LocaleHelper.Instance.GetLocalizedValue("Welcome");

            //check if default skin is activated
            if(cScrollViewContainer.transform.GetChild(0).GetComponent<Image>().color == activeColor)
            {
                selectButtonText.text = LocaleHelper.Instance.GetLocalizedValue("Deselect");
            }
            //for inactive skins
            else
            {
                selectButtonText.text = LocaleHelper.Instance.GetLocalizedValue("Select");
            }
        }

        //show skin name
        skinName.enabled = true;
    }

    /// <summary>
    /// A locked skin hides the bubble and leaves the text unchanged. Otherwise, a random greeting
    /// matching the selected state is shown.
    /// </summary>
    void characterSpeech(bool isActive, bool isAvailable)
    {
        //enable character speech bubble only if skin is available
        if (isAvailable == false)
        {
            characterSpeechBubble.SetActive(false);
            return;
        }
        characterSpeechBubble.SetActive(true);

        //update speech text
        string speechNameID = string.Empty;
        if (isActive)
        {
            // The int overload of Random.Range excludes its max, giving 0 or 1 here and 0 to 2
            // below, so the default branches leave the key empty.
            switch (Random.Range(0, 2))
            {
                case 0:
                    speechNameID = "Im_ready!";
                    break;
                case 1:
                    speechNameID = "Lets_go!";
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    speechNameID = "Pick_me!";
                    break;
                case 1:
                    speechNameID = "I_wanna_join";
                    break;
                case 2:
                    speechNameID = "Dont_leave_me";
                    break;
                default:
                    break;
            }
        }

        //update text
        speechTextGreeting.text = LocaleHelper.Instance.GetLocalizedValue(speechNameID);
    }

    /// <summary>
    /// Proceeds only while mapScript.numOfPopupEnabled is 0 and sets it to 1; resetPopup clears it
    /// later. updatePopupContents runs last so it reads the tints loadCharacterSkin has just set.
    /// </summary>
    public void enablePopup()
    {
        if (mapScript.numOfPopupEnabled == 0)
        {
            Debug.Log("enable character popup");

            mapScript.numOfPopupEnabled = 1;

            // Raises this canvas above its resting order of 10, which resetPopup restores.
            canvasComponent.sortingOrder = 11;
            sfxScript.playSound("MenuClose", false);

            //disable character button trigger
            characterPageTag.interactable = false;

            //enabe background and trigger background animation
            characterDimBackground.GetComponent<Image>().enabled = true;
            characterDimBackground.GetComponent<Animator>().Play(fadeInAnimationName);

            //animate panel slide
            if (deviceCheckComponent == null || deviceCheckComponent.modelNumber != "iPad")
            {
                // The iPad animation is used only when DeviceCheck reports model "iPad".
                characterPanel.GetComponent<Animator>().Play(iPhoneSlideUpAnimeName);
            }
            else
            {
                characterPanel.GetComponent<Animator>().Play(iPadSlideUpAnimeName);
            }

                       
            //enable close trigger
            characterClose.interactable = true;

            //load dynamic content
            loadCharacterSkin();

            //show unlocked skins
            showSkinUnlockedText();

            //update default info popup
            updatePopupContents();
        }
    }

    /// <summary>
    /// Compares available skins with all character entries, so 3 available out of 8 shows "3 / 8".
    /// </summary>
    void showSkinUnlockedText()
    {
        //get info values
        sumOfAllSkins = playerProgressScript.characterSelection.Count;
        numOfSkinUnlocked = playerProgressScript.availableSkinList.Count;

        //update text
        unlockedSkinString = numOfSkinUnlocked + " / " + sumOfAllSkins;
        skinUnlockedText.text = unlockedSkinString;
    }

    /// <summary>
    /// Plays the closing animations immediately but leaves the popup counter set. The reset
    /// coroutine waits for the length of the first clip in the panel's controller, so the clip
    /// order there decides when the buttons come back.
    /// </summary>
    public void disablePopup()
    {
        sfxScript.playSound("MenuClose", false);

        //disable close trigger
        characterClose.interactable = false;

        //trigger background animation
        characterDimBackground.GetComponent<Animator>().Play(fadeOutAnimationName);

        // Only the controller's clip list is used from this reference; the slide itself is started
        // below.
        Animator animatorComponent = characterPanel.GetComponent<Animator>();

        //animate panel slide
        if (deviceCheckComponent == null || deviceCheckComponent.modelNumber != "iPad")
        {
            characterPanel.GetComponent<Animator>().Play(iPhoneSlideDownAnimeName);
        }
        else
        {
            characterPanel.GetComponent<Animator>().Play(iPadSlideDownAnimeName);
        }

        //reset various buttons
        StartCoroutine(resetPopup(animatorComponent.runtimeAnimatorController.animationClips[0].length));
    }

    /// <summary>
    /// Runs after the close animation, restoring the open button, canvas order, achievement button
    /// and popup counter.
    /// </summary>
    IEnumerator resetPopup(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Debug.Log("reset character popup");

        //enable character button trigger
        characterPageTag.interactable = true;

        //set popup back to normal display level
        canvasComponent.sortingOrder = 10;

        //enable achievement trigger
        achievementTagButton.interactable = true;

        //disable background animation
        mapScript.numOfPopupEnabled = 0;
        characterDimBackground.GetComponent<Image>().enabled = false;

        //clear content content
        foreach (Transform trans in cScrollViewContainer.transform)
        {
            // Destroys the icons so the next enablePopup rebuilds the list from current progress
            // data.
            Destroy(trans.gameObject);
        }
    }

    /// <summary>
    /// Adds unlocked skins first, then locked ones, so the scroll order follows that split. Skins
    /// whose sprite cannot be loaded from characterSkinPath are skipped. Selected skins keep the
    /// prefab's own tint, which updatePopupContents must read as activeColor for them to count as
    /// selected.
    /// </summary>
    public void loadCharacterSkin()
    {
        //refresh character list UI position
        cScrollViewContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        //get character list from json
        List<string> currentUnlockedSkin = new List<string>(playerProgressScript.getUnlockedSkin());
        // The locked list is read from the progress script's field as it stands.
        List<string> currentLockedSkin = playerProgressScript.unavailableSkinList;

        //instantiate object from character list
        float sizeDeltaSum = 0.0f;
        foreach (var skin in currentUnlockedSkin)
        {
            // Checks that the resource exists before instantiating, so a missing sprite adds no
            // icon.
            if (Resources.Load(characterSkinPath + skin) != null)
            {
                GameObject targetIcon = Instantiate(characterSkinPrefab);
                RectTransform targetRectTransform = targetIcon.GetComponent<RectTransform>();

                //set object info
                targetIcon.name = skin;
                Sprite targetSkin = Resources.Load<Sprite>(characterSkinPath + skin);
                targetIcon.GetComponent<Image>().sprite = targetSkin;

                //set object position
                targetIcon.transform.SetParent(cScrollViewContainer.transform, false);
                targetIcon.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
                targetIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSkin.rect.width, targetSkin.rect.height);

                //disable target if it is disable currently
                if (playerProgressScript.selectedCharacterList.Contains(skin) == false)
                {
                    // An unlocked but unselected skin gets inactiveColor and a hidden tick.
                    targetIcon.GetComponent<Image>().color = inactiveColor;
                    targetIcon.transform.GetChild(0).GetComponent<Image>().enabled = false;
                }
                // Each icon's slot is its sprite width times the enlarged scale. Two 200-wide
                // sprites give 200 here.
                sizeDeltaSum += targetSkin.rect.width * cSkinTargetScale;
            }
        }

        //do the same for disabled character
        foreach (var skin in currentLockedSkin)
        {
            if (Resources.Load(characterSkinPath + skin) != null)
            {
                GameObject targetIcon = Instantiate(characterSkinPrefab);
                RectTransform targetRectTransform = targetIcon.GetComponent<RectTransform>();

                //set object info
                targetIcon.name = skin;
                Sprite targetSkin = Resources.Load<Sprite>(characterSkinPath + skin);
                targetIcon.GetComponent<Image>().sprite = targetSkin;

                //set object position
                targetIcon.transform.SetParent(cScrollViewContainer.transform, false);
                targetIcon.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
                targetIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSkin.rect.width, targetSkin.rect.height);

                //disable target if it is disable currently
                if (playerProgressScript.selectedCharacterList.Contains(skin) == false)
                {
                    // A locked, unselected skin gets unavailableColor, which the picker treats as
                    // locked.
                    targetIcon.GetComponent<Image>().color = unavailableColor;
                    targetIcon.transform.GetChild(0).GetComponent<Image>().enabled = false;
                }
                sizeDeltaSum += targetSkin.rect.width * cSkinTargetScale;
            }
        }

        //fit scollview size according to contents sizeDelta
        RectTransform scrollViewRect = cScrollViewContainer.GetComponent<RectTransform>();
        // The container is widened to the slots plus padding on both sides; with the numbers
        // above, 200 + 2 × 85 = 370.
        scrollViewRect.sizeDelta = new Vector2(sizeDeltaSum + (boundries * 2), scrollViewRect.sizeDelta.y);

        //space out the contents
        float currentXPos = scrollViewRect.offsetMin.x;
        var doOnce = true;
        Debug.Log("boundries = " + boundries);
        float xOffset = boundries;
        Debug.Log("x offset = " + xOffset);

        foreach (Transform trans in cScrollViewContainer.transform)
        {
            if (doOnce == false)
            {
                xOffset = 0.0f;
            }
            Image targetIcon = trans.GetComponent<Image>();
            RectTransform targetRectTransform = trans.GetComponent<RectTransform>();
            float iconOffset = targetRectTransform.sizeDelta.x * cSkinTargetScale;
            // For a 200-wide first sprite, the slot is 100, so its center is at 85 + offsetMin.x +
            // 50.
            targetRectTransform.anchoredPosition = new Vector2(xOffset + currentXPos + (iconOffset / 2), 0.0f);
            currentXPos += iconOffset;
        }

        //check if center the first or last character skin
        int indexOfChild = cScrollViewContainer.transform.childCount - 1;
        Debug.Log("Index = " + indexOfChild);
        if (indexOfChild >= 0)
        {
            //toggle first or last character skin focus
            if (characterSkinFocus == characterSkinDisplay.fromFirst)
            {
                indexOfChild = 0;
            }

            //move scrollview contents so the last or desired character skin focus is on the center
            float childPosX = cScrollViewContainer.transform.GetChild(indexOfChild).transform.position.x;
            float scrollViewPosX = cScrollViewContainer.transform.position.x;
            // Shifts the container by the x gap between the marker and the chosen child. With the
            // marker at 0, the child at 3 and the container at 1, the container moves to -2.
            float newPos = scrollViewPosX + cScrollViewCenterPoint.transform.position.x - childPosX;

            cScrollViewContainer.transform.position = new Vector2(newPos, cScrollViewContainer.transform.position.y);
        }
    }

    /// <summary>
    /// The progress script's result decides the direction: true marks the icon selected and shows
    /// the tick, false marks it unselected and hides the tick. When the animated path deselects,
    /// characterSpeech runs twice, and the later call picks an unselected greeting.
    /// updatePopupContents then relabels the button from the new tint.
    /// </summary>
    public void triggerSkin(GameObject targetObject, string skinName, bool playTickAnimation)
    {
        // Passes the current number of selected characters along with the skin name.
        if (playerProgressScript.modifySkinData(skinName, playerProgressScript.selectedCharacterList.Count))
        {
            //enable target
            targetObject.GetComponent<Image>().color = activeColor;

            //play tick up animation
            if (playTickAnimation == true)
            {
                targetObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
                targetObject.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                targetObject.transform.GetChild(0).GetComponent<Animator>().Play("Map_TickScaleUp");
                //change speech according to current select state
                characterSpeech(true, true);
            }
            else
            {
                // Without animation, the tick's scale is set directly instead of through the
                // Animator.
                targetObject.transform.GetChild(0).transform.localScale = tickDefaultScale;
            }
        }
        else
        {
            //disable target
            targetObject.GetComponent<Image>().color = inactiveColor;

            //play tick down animation
            if (playTickAnimation == true)
            {
                targetObject.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                targetObject.transform.GetChild(0).GetComponent<Animator>().Play("Map_TickScaleDown");
                //change speech according to current select state
                characterSpeech(true, true);
            }
            else
            {
                // The Animator is disabled so it cannot override the zero scale set next.
                targetObject.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                targetObject.transform.GetChild(0).transform.localScale = new Vector2(0.0f, 0.0f);
            }
            //change speech according to current select state
            characterSpeech(false, true);
        }

        //update center character skin text info
        updatePopupContents();
    }

    /// <summary>
    /// Acts only when at least two icons exist. A locked skin is detected by comparing the button
    /// label with the localized "Locked", so updatePopupContents must already have run for the
    /// centered icon.
    /// </summary>
    public void selectCharacter()
    {
        //only continue if total number of instatiate characters is 2 or more
        if (cScrollViewContainer.transform.childCount > 1)
        {
            //check if current selected skin is available
            if (selectButtonText.text == LocaleHelper.Instance.GetLocalizedValue("Locked"))
            {
                return;
            }

            //play button press sfx
            sfxScript.playSound("MenuClose", false);

            //enable or disable character skin
            triggerSkin(targetCharacterSkin, targetCharacterSkin.name, true);
        }
    }
}
