/*
 * Runs the popups of a level scene: the opening objective card and its ingredient icons, one-time
 * tutorials, the win sequence with stars and coin rewards, the out-of-eggs offer of extra moves,
 * the failed and out-of-hearts popups, a store page created on demand, and a cooldown for a free
 * in-game video kept in PlayerPrefs. triggerStart must run first because it hands over the
 * managers that later methods use. Closing the objective leads to objectivePopupDeactivation, then
 * to a tutorial check, then to triggerGameStart. A win goes from triggerWin to the star text and
 * then the bonus stage, while delayedWinPopup polls until the board is idle. A loss goes through
 * delayedFailMsg, which picks the extra-moves offer, the failed popup or the out-of-hearts popup;
 * popupActivated records which one was last raised.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class popupMenu : MonoBehaviour {

	public List<GameObject> mainPopups = new List<GameObject>();
	private string t_targetPrefabPath = "Prefabs/Scene/Level/TopPanel/Ingredients/";
	public float heartFleshRateInSec = 0.3f;
	/// <summary>
	/// Coin price of the extra moves; checked and charged in getExtraMoves and shown in the
	/// out-of-eggs popup.
	/// </summary>
	[HideInInspector]
	public int revivalCost;

	/// <summary>
	/// Coin price of refilling all hearts; used by refillAllHearts and shown in the out-of-hearts
	/// popup.
	/// </summary>
	[HideInInspector]
	public int retryCost;
	/// <summary>
	/// Seconds triggerWin waits before showing the star text.
	/// </summary>
	[HideInInspector]
	public float delayedWinMsgS;
	/// <summary>
	/// Seconds delayedFailMsg waits after dimming before it plays the fail sound and picks a popup.
	/// </summary>
	[HideInInspector]
	public float delayedFailMsgS;

    [TextArea]
    public string notes;

    public GameObject woodenPanel;

	//to help adjust size of text
    public GameObject objectivePopup;

    public GameObject c_targetIngredientPrefab;
    public GameObject c_objectivesParent;
    public GameObject c_startingLength;
    public GameObject c_endLength;

    public GameObject t_targetIngredientPrefab;
    public GameObject t_objectivesParent;
    public GameObject t_startingLength;
    public GameObject t_endLength;

    public GameObject wonPopup;

	public GameObject outOfEggPopup;
	public Collider2D[] outOfEggButtonColliders;

	public GameObject failedPopup;
	public Text freeEgg;

	public GameObject outOfHeartPopupUp;

	/// <summary>
	/// Animator state names played on the popups; they must match the states in each popup's
	/// controller.
	/// </summary>
	private string enterSceneDownwardName = "level_popupEnterSceneDownward";
	private string leaveSceneDownwardName = "level_popupLeaveSceneDownward";
	private string leaveSceneUpwardName = "level_popupLeaveSceneUpward";
	private string enterSceneUpwardName = "level_popupEnterSceneUpward";

	public GameObject crossExplosionTutorialPopup;
	public GameObject deathTrapTutorialPopup;
	public GameObject enlargeEggTutorialPopup;
	public GameObject roundExplosionTutorialPopup;
	public GameObject splitEggTutorialPopup;

	private float winPopupDelay = 0f;

	public int randomWinMsg;

	public GameObject[] playerHearts;
	public GameObject[] starObjects;

	public basicSettings basicSettingsScript;
	public objective objectiveScript;
	public ScriptManager scriptManagerScript;
	public tempSave tempSaveScript;

	/// <summary>
	/// The heart at the index equal to the current life count, which flashingHeart blinks to show
	/// the life just lost.
	/// </summary>
	private GameObject flashingHeartObj;
	private int numberOfFlashes = 0;

	private collectorManager collectorManagerScript;

	public Image dimBackgroundImage;
	public Animator dimBackgroundAnimator;

	public float enterSceneDownardClipTime = 0.5f;
	public float leaveSceneDownwardClipTime = 0.5f;
	public float leaveSceneUpwardClipTime = 0.5f;
	public float enterSceneUpwardClipTime = 0.5f;

	public List<GameObject> freeHeartButtonObj = new List<GameObject>();
	public Color freeHeartButtonDisabledColor;


	//-----Text-----
	public Text objectiveLevel;
	public Text objectiveCook;
    public Text levelText;
	public Text moveRemainText;

	public Text winSuccess;
	public Text winNext;
	public Text coinsEarnedText;
	public Text wellDoneText;
	public Image winCoinImage;

	public Text outOfEggTitle;
	public Text outOfEggGetEggs;
	public Text extraBallText;
	public Text revivalCostText;
	public Animator watchVideoAnimator;
	public Text outOfEggCoinText;

	public Text failedTitle;
	public Text failedRetry;

	public Text countDownText;
	public GameObject eggArrivalTimeObj;
	public Text extraHeartText;
	public Text failOopsText;
	public Text failLostHeartText;

	public Text outOfHeartTitle;
	public Text retryCostText;
	public GameObject freeHeartButtonParent;
	public Text outOfHeartCoinText;
	public Text outOfHeartLevelText;
	public Text outOfHeartOopsText;
	public Text outOfHeartLostHeartText;
	public Text outOfHeartRanOutOfHeartsText;
	public Text outOfHeartFreeHeart;
	public Text outOfHeartRefillAllText;
	//-----End: Text-----

	private jsonProgression playerProgressionScript;
	private playerManager playerManagerScript;

	private menuManager menuManagerComponent;

	private DeviceCheck deviceCheckComponent;

    public RuntimeAnimatorController popupMoveUp;
    public RuntimeAnimatorController popupMoveDown;
    public GameObject centralIconOdd, centralIconEven, topIconOdd, topIconEven;

    public objectiveTextIcon objectiveTextIconScript;

    public GameObject storePagePrefab;
	public GameObject storePage;
	StorePopup storeComponent;

	private textAnimeController textAnimeComponent;

	private ingredientManager ingredientManagerComponent;

	public AdManager adManagerScript;

	//variable: sizeMultiplier
	//variable: targetName
	//variable: targetRemain
	public float sizeMultiplier = 1f;
	/// <summary>
	/// Filled by applyObjectiveContents with every objective slot that still needs ingredients, in
	/// slot order; targetRemain holds the count at the same index.
	/// </summary>
	public List<GameObject> targetName = new List<GameObject>();
	public List<int> targetRemain = new List<int>();


	private Text levelFailedText;


	private string ingredientWithShadowPath = "Graphics/IngredientShadowedSprites/";

	/// <summary>
	/// Set each time an out-of-eggs, failed or out-of-hearts popup is raised, including when it is
	/// hidden for the store page.
	/// </summary>
	public PopupActivated popupActivated;

    public enum PopupActivated
    {
        None,
        OutOfEggPopup,
        FailPopup,
        OutOfHeartPopup
    }

	/// <summary>
	/// Mirrors the availability save key inside the session, so the key is written only when the
	/// state changes.
	/// </summary>
	private bool canWatchInGameVideo;

	public float inGameVideoResetMinute = 5f;

	//the idea is to make 2 save keys
	// 1. for the in-game-video availability...
	// 2. for the time reach reset for the in-game-video... everytime the video was not at '1' it will compare the time set by this save key string, and compare with 'now', to see if the video is ready to be open for use again
    public string inGameVideoAvailability = "InGamevideoAvailability";
    /// <summary>
    /// Holds the moment the free video becomes available again, stored as a DateTime string in the
    /// current culture's format and read back with DateTime.Parse.
    /// </summary>
    private string inGameVideoTargetDateTimeSaveKey = "inGameVideoTargetDateTimeSaveKey";
    public string targetTimeString = "";
    public string startCountingTimeString = "";
    DateTime targetTime;
    DateTime startCountingTime;
    public int timeHour;
    public int timeMinute;
    public int timeSecond;

	/// <summary>
	/// Kept in step with targetName and targetRemain; the top panel loads its icon sprites by these
	/// object names.
	/// </summary>
	List<string> tempTargetNameList = new List<string>();
	List<int> tempTargetRemainList = new List<int>();


	/// <summary>
	/// Sets up the video cooldown and greys out the free-heart button when the video is not
	/// available.
	/// </summary>
	void Start(){
		if (GameObject.Find ("InGameMenuManager") != null) {
			menuManagerComponent = GameObject.Find ("InGameMenuManager").GetComponent<menuManager> ();
		}

		//the idea is to use the datetime as a save...
		if (!PlayerPrefs.HasKey(inGameVideoTargetDateTimeSaveKey)) {
			// On first run the key is seeded with the current time and targetTime stays at its
			// default DateTime.MinValue, so the first Update with availability off finds the
			// target passed and turns the video on.
			PlayerPrefs.SetString (inGameVideoTargetDateTimeSaveKey, DateTime.Now.ToString ());
		} else {
			// When the key exists, firstInitCountingTimer loads the saved target into targetTime
			// before Update compares against it.
			firstInitCountingTimer();
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with the
		// button disabled until Update sets availability to 1.
		if (PlayerPrefs.GetInt (inGameVideoAvailability) != 1) {
			if (freeHeartButtonParent != null) {
				freeHeartButtonParent.GetComponent<BoxCollider2D> ().enabled = false;
			}
			disableFreeHeartButton ();
		}

	}

	/// <summary>
	/// Tints every Text and SpriteRenderer on the listed button objects with the disabled colour;
	/// objects with neither are left alone.
	/// </summary>
	private void disableFreeHeartButton(){
		for (int i = 0; i < freeHeartButtonObj.Count; i++) {
			if (freeHeartButtonObj [i].GetComponent<Text> () != null) {
				freeHeartButtonObj [i].GetComponent<Text> ().color = freeHeartButtonDisabledColor;
			}
			if (freeHeartButtonObj [i].GetComponent<SpriteRenderer> () != null) {
				freeHeartButtonObj [i].GetComponent<SpriteRenderer> ().color = freeHeartButtonDisabledColor;
			}
		}
	}

	/// <summary>
	/// Each frame while the video is available, the target moves to now plus
	/// inGameVideoResetMinute. Once availability is 0 the target stops moving, so the cooldown runs
	/// from the last frame the video was available. Example: with 5 minutes, if availability drops
	/// at 12:00:00 the target stays near 12:05:00, and the first frame after that time sets
	/// availability back to 1.
	/// </summary>
	void Update(){
        startCountingTimeString = DateTime.Now.ToString();
        if (PlayerPrefs.GetInt(inGameVideoAvailability) == 1)
        {
            // Rewriting the key every frame keeps the saved target current, so a quit while the
            // video is available still restores a valid target on the next start.
            PlayerPrefs.SetString(inGameVideoTargetDateTimeSaveKey, DateTime.Now.AddMinutes(inGameVideoResetMinute).ToString());
            targetTime = DateTime.Parse(PlayerPrefs.GetString(inGameVideoTargetDateTimeSaveKey));
            targetTimeString = targetTime.ToString();

            if (!canWatchInGameVideo)
                canWatchInGameVideo = true;
        }
		else
        {
            // Compares against the in-memory targetTime, which Start or the previous frame loaded
            // from the save key.
            if (hasReachedTargetTime())
            {
                PlayerPrefs.SetInt(inGameVideoAvailability, 1);
				canWatchInGameVideo = true;
            }
            else
            {
                // Reloads the saved target so targetTime and the countdown text follow any change
                // to the key.
                targetTime = DateTime.Parse(PlayerPrefs.GetString(inGameVideoTargetDateTimeSaveKey));
                targetTimeString = targetTime.ToString();

                if (canWatchInGameVideo)
                {
                    // Runs once per switch from available to cooling down; canWatchInGameVideo
                    // stops this write from repeating every frame.
                    PlayerPrefs.SetInt(inGameVideoAvailability, 0);
                    canWatchInGameVideo = false;
                }
            }

        }
	}


	//-----for the first init to start counting
	public void firstInitCountingTimer () {
        //since this is the first...we initially set to now first to complete the startCountingTime save key
        startCountingTime = DateTime.Now;

        // Parses the saved string and writes it straight back, so the key keeps the same moment in
        // the same format.
        targetTime = DateTime.Parse(PlayerPrefs.GetString(inGameVideoTargetDateTimeSaveKey));

        PlayerPrefs.SetString(inGameVideoTargetDateTimeSaveKey, targetTime.ToString());

	}

	/// <summary>
	/// Builds the remaining cooldown text from targetTime. The numeric form gives "hh:mm:ss", for
	/// example 1 h 5 min 9 s gives "01:05:09". The word form gives "&lt;1 min" below one minute,
	/// otherwise the non-zero parts: 1 h 0 min gives "1 hr ", and 0 h 12 min gives "12 min".
	/// </summary>
	public string timeCountingString (bool numFormat) {



		TimeSpan diff = targetTime.Subtract (DateTime.Now);
        timeHour = diff.Hours;
        timeMinute = diff.Minutes;
        timeSecond = diff.Seconds;

		
		string returnString = string.Empty;

		if (numFormat) {
			// Hours comes from TimeSpan.Hours, which excludes whole days, so a gap of a day or
			// more wraps around.
			returnString = string.Format("{0:D2}:{1:D2}:{2:D2}", diff.Hours, diff.Minutes, diff.Seconds);
		} else {
			// Seconds are dropped in the word form, so anything under a full minute reads as "<1
			// min".
			if (timeHour < 1 && timeMinute < 1) {
				returnString += "<1 min";
			} else {
				if (timeHour > 0) {
					returnString += timeHour + " hr ";
				}
				if (timeMinute > 0) {
					returnString += timeMinute + " min";
				}
			}
		}

		return returnString;

        //return format = "00:00:00"

	}

	/// <summary>
	/// True only once targetTime is strictly in the past; equal times still count as not reached.
	/// </summary>
	public bool hasReachedTargetTime()
	{
		bool targetTimeReached = false;

        TimeSpan diff = targetTime.Subtract (DateTime.Now);
        double seconds = diff.TotalSeconds;

		if (seconds < 0)
			targetTimeReached = true;

		return targetTimeReached;
	}





	//using 'triggerStart' is a way to make sure all scripts and gameObject is connected to popupMenu.cs before the code is executed
	//if not do this, the gameObject + codes will fail to be loaded by popupMenu.cs for the 1st start... becuz not all scripts was triggered yet...
	public void triggerStart(DeviceCheck deviceCheckScript, collectorManager collectorParent, playerManager thePlayerManagerScript, ingredientManager theIngredientComponent){


		// The comment above explains why these references arrive here rather than in Start; every
		// popup method below depends on them.
		deviceCheckComponent = deviceCheckScript;

		ingredientManagerComponent = theIngredientComponent;

		collectorManagerScript = collectorParent;

        GameObject playerPersistData = GameObject.Find("playerProgression");
		playerProgressionScript = playerPersistData.GetComponent<jsonProgression>();

		playerManagerScript = thePlayerManagerScript;

		// The tutorial scene skips the objective card and only clears the dim background.
		if (Application.loadedLevelName == "00_Tutorial") {
			dimBackgroundAnimator.Play ("level_background_fade_out");
		} else {
			// The card opens 0.1 s later, while its icons are built at once, so the content exists
			// before the popup animates in.
			Invoke ("objectivePopupActivation", 0.1f);
			applyObjectiveContents (true, true);

			textLocalisation ();
		}
	}

	void textLocalisation(){
		freeEgg.text = LocaleHelper.Instance.GetLocalizedValue ("Free_Egg");
		failLostHeartText.text = LocaleHelper.Instance.GetLocalizedValue ("You_just_lost_a_life");
		failOopsText.text = LocaleHelper.Instance.GetLocalizedValue ("Oops");
		outOfHeartLevelText.text = LocaleHelper.Instance.GetLocalizedValue ("Level") + " " + basicSettingsScript.currentLevel;
		outOfHeartLostHeartText.text = LocaleHelper.Instance.GetLocalizedValue ("You_just_lost_a_life");
		outOfHeartOopsText.text = LocaleHelper.Instance.GetLocalizedValue ("Oops");
		outOfHeartFreeHeart.text = LocaleHelper.Instance.GetLocalizedValue ("Free_Heart");
		outOfHeartRanOutOfHeartsText.text = LocaleHelper.Instance.GetLocalizedValue ("Ran_out_of_hearts");
		outOfHeartRefillAllText.text = LocaleHelper.Instance.GetLocalizedValue ("Refill_All");

	}

	private GameObject targetPopup;
	public Text stove;
	public Text stoveBeware;
	public Text stoveClose;
	public Text chilli;
	public Text chilliClose;
	public Text pumpkin;
	public Text pumpkinClose;
	public Text babyEgg;
	public Text babyEggClose;
	public Text carrot;
	public Text carrotClose;

	/// <summary>
	/// Shows each feature tutorial once, on level 3, 5, 7, 8 or 9, when its completion flag is 0.
	/// The flag is saved before the popup appears, so a tutorial counts as seen even if the player
	/// quits while it is open. A true result tells objectivePopupDeactivation not to start the
	/// game; closeTutorialPopup starts it instead.
	/// </summary>
	public bool checkTutorial(){
		Debug.Log ("check");
		bool isTutorialActive = false;

		switch (basicSettingsScript.currentLevel) {
		case 3:
			// targetPopup remembers the opened tutorial so that closeTutorialPopup and
			// continueGame can find it.
			if (PlayerPrefs.GetInt ("completedDeathTrapTutorial") == 0) {
				PlayerPrefs.SetInt ("completedDeathTrapTutorial", 1);
				targetPopup = deathTrapTutorialPopup;
				deathTrapTutorialPopup.SetActive (true);
				isTutorialActive = true;
				stove.text = LocaleHelper.Instance.GetLocalizedValue ("STOVE");
				stoveBeware .text = LocaleHelper.Instance.GetLocalizedValue ("Beware!");
				stoveClose.text = LocaleHelper.Instance.GetLocalizedValue ("CLOSE");
			}
			break;
		case 5:
			if (PlayerPrefs.GetInt ("completedCrossExplosionTutorial") == 0) {
				PlayerPrefs.SetInt ("completedCrossExplosionTutorial", 1);
				targetPopup = crossExplosionTutorialPopup;
				crossExplosionTutorialPopup.SetActive (true);
				isTutorialActive = true;
				chilli.text = LocaleHelper.Instance.GetLocalizedValue ("Chilli");
				chilliClose.text = LocaleHelper.Instance.GetLocalizedValue ("CLOSE");
			}
			break;
		case 7:
			if (PlayerPrefs.GetInt ("completedRoundExplosionTutorial") == 0) {
				PlayerPrefs.SetInt ("completedRoundExplosionTutorial", 1);
				targetPopup = roundExplosionTutorialPopup;
				roundExplosionTutorialPopup.SetActive (true);
				isTutorialActive = true;
				pumpkin.text = LocaleHelper.Instance.GetLocalizedValue ("Pumpkin");
				pumpkinClose.text = LocaleHelper.Instance.GetLocalizedValue ("CLOSE");
			}
			break;
		case 8:
			if (PlayerPrefs.GetInt ("completedSplitEggTutorial") == 0) {
				PlayerPrefs.SetInt ("completedSplitEggTutorial", 1);
				targetPopup = splitEggTutorialPopup;
				splitEggTutorialPopup.SetActive (true);
				isTutorialActive = true;
				babyEgg.text = LocaleHelper.Instance.GetLocalizedValue ("Baby_Egg");
				babyEggClose.text = LocaleHelper.Instance.GetLocalizedValue ("CLOSE");
			}
			break;
		case 9:
			if (PlayerPrefs.GetInt ("completedEnlargeEggTutorial") == 0) {
				PlayerPrefs.SetInt ("completedEnlargeEggTutorial", 1);
				targetPopup = enlargeEggTutorialPopup;
				enlargeEggTutorialPopup.SetActive (true);
				isTutorialActive = true;
				carrot.text = LocaleHelper.Instance.GetLocalizedValue ("Carrot");
				carrotClose.text = LocaleHelper.Instance.GetLocalizedValue ("CLOSE");
			}
			break;
		default:
			break;
		}
		return isTutorialActive;
	}



	/// <summary>
	/// If no tutorial was opened this session, targetPopup is null and only an error is logged.
	/// </summary>
	public void closeTutorialPopup(){
		Debug.Log ("target popup = " + targetPopup);
        if (targetPopup != null)
        {
            Debug.Log("close tutorial popup");
			Animator _popupAnimator = targetPopup.GetComponent<Animator> ();

			// Turning the object off and on restarts its Animator from the default state, so that
			// animation plays again.
			targetPopup.SetActive (false);
			targetPopup.SetActive (true);
			playBgFadeOutAnimation ();

			// Waits the length of the controller's first clip before continueGame hides the popup
			// and starts play, so the animation can finish first.
			Invoke("continueGame", _popupAnimator.runtimeAnimatorController.animationClips[0].length);
        }
        else
        {
            Debug.Log("popupMenu: closeTutorialPopup_ERROR");
        }
	}

	/// <summary>
	/// Hides the tutorial and starts the level through the same path used when no tutorial was
	/// shown.
	/// </summary>
	void continueGame(){
		targetPopup.SetActive (false);
		triggerGameStart ();
	}

	/// <summary>
	/// raycastTarget is on while the dim layer is shown, so it catches taps behind a popup, and off
	/// when the layer fades out so the board takes input again.
	/// </summary>
	void playBgFadeInAnimation(){
		Debug.Log ("fade in");
		dimBackgroundImage.raycastTarget = true;
		dimBackgroundAnimator.Play ("level_background_fade_in");
	}

	void playBgFadeOutAnimation(){
		Debug.Log ("fade out");
		dimBackgroundImage.raycastTarget = false;
		dimBackgroundAnimator.Play ("level_background_fade_out");
	}

	//-----objective-----
	public void objectivePopupActivation(){
		// Root motion is turned off for the entry animation; switchAnimator turns it back on when
		// it swaps in popupMoveDown for the exit.
		objectivePopup.SetActive(true);
        objectivePopup.GetComponent<Animator>().applyRootMotion = false;
		objectivePopup.GetComponent<Animator>().Play(enterSceneUpwardName);
		basicSettingsScript.triggerPopup = false;

		objectiveLevel.text = LocaleHelper.Instance.GetLocalizedValue ("Level");
		objectiveCook.text = LocaleHelper.Instance.GetLocalizedValue ("Cook");

        // The level number shown comes from the LastPlayedLevel save key and is parsed back into
        // currentLevel. checkTutorial and every later level text therefore read that value.
        levelText.text = PlayerPrefs.GetInt ("LastPlayedLevel").ToString();
		int.TryParse (levelText.text, out basicSettingsScript.currentLevel);
		moveRemainText.text = basicSettingsScript.shotsRemain.ToString ();
	}

	private GameObject tempIngredientPrefab;
	private float startPosX;
	private float distance;
	private float lengthPerSession;
	private int numberOfSessions;
	private float newPosX;

	/// <summary>
	/// Collects the objective targets and places one icon per target on the central card, the top
	/// panel, or both. It reads five objective slots, so objectiveScript must supply at least five
	/// entries in each list.
	/// </summary>
	public void applyObjectiveContents(bool showTopPanelObjective, bool showCentralObjective){
		
        int numberOfTarget = 0;

        // Empty slots and targets with 0 remaining are skipped, so numberOfTarget counts only the
        // ingredients still to collect.
        for (int i = 0; i < 5; i++)
        {
			if (objectiveScript.targetName [i] != null) {
				if (objectiveScript.targetRemain [i] != 0) {
					targetName.Add (objectiveScript.targetName [i]);
					tempTargetNameList.Add (objectiveScript.targetName [i].GetComponent<objProperties> ().objectName);

					targetRemain.Add (objectiveScript.targetRemain [i]);
					tempTargetRemainList.Add (objectiveScript.targetRemain [i]);

					numberOfTarget++;
				}
					
			}
        }

		// The loops index the lists from 0, so they match this call's targets only when the lists
		// were empty beforehand.
		if (showCentralObjective) {
			
			startPosX = c_startingLength.GetComponent<RectTransform>().anchoredPosition.x;

			distance = Vector2.Distance (c_endLength.GetComponent<RectTransform>().anchoredPosition, 
				c_startingLength.GetComponent<RectTransform>().anchoredPosition);
			
			// The span between the two markers is cut into numberOfTarget + 1 equal gaps, leaving
			// equal margins at both ends. Example: a distance of 300 and 2 targets give gaps of
			// 100, so the icons sit at startX + 100 and startX + 200. With no targets the division
			// is by 1 and no icon is made.
			lengthPerSession = distance / (numberOfTarget + 1);		//the target 1 position = lengthPerSession x 1

			//the idea to adjust screen component is to (1) create the targes (2) adjust it's relative position (3) adjust it's size/scale
			for (int i = 0; i < numberOfTarget; i++)
			{
				newPosX = startPosX + (lengthPerSession * (i+1));

				// The prefab must have a Text as child 0 and a SpriteRenderer as child 1.
				tempIngredientPrefab = Instantiate(c_targetIngredientPrefab, c_objectivesParent.transform);
				tempIngredientPrefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(newPosX, 0);
				tempIngredientPrefab.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
			
				if (targetName [i] != null) {
					// Takes the sprite straight from the target object's SpriteRenderer.
					tempIngredientPrefab.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite = targetName [i].GetComponent<SpriteRenderer> ().sprite;
					tempIngredientPrefab.transform.GetChild (0).GetComponent<Text> ().text = tempTargetRemainList [i].ToString ();
				}
			}
		}

		// Uses the same spacing as the central card, between the top panel's own markers, with
		// icons lowered by 25 units.
		if (showTopPanelObjective) {

			startPosX = t_startingLength.GetComponent<RectTransform>().anchoredPosition.x;

			distance = Vector2.Distance (t_endLength.GetComponent<RectTransform>().anchoredPosition, 
				t_startingLength.GetComponent<RectTransform>().anchoredPosition);

			lengthPerSession = distance / (numberOfTarget + 1);		//the target 1 position = lengthPerSession x 1

			//the idea to adjust screen component is to (1) create the targes (2) adjust it's relative position (3) adjust it's size/scale
			for (int i = 0; i < numberOfTarget; i++)
			{
				newPosX = startPosX + (lengthPerSession * (i+1));

				tempIngredientPrefab = Instantiate(t_targetIngredientPrefab, t_objectivesParent.transform);
				tempIngredientPrefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(newPosX, -25);
				tempIngredientPrefab.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);

				if (targetName [i] != null) {
					// Loads the object named objectName under t_targetPrefabPath in Resources and
					// uses its SpriteRenderer's sprite, so every target needs an object there with
					// exactly that name.
					tempIngredientPrefab.transform.GetComponent<Image> ().sprite = Resources.Load<SpriteRenderer> (t_targetPrefabPath + tempTargetNameList [i]).sprite;

					// Registers the icon and its count Text on objectiveScript, so code holding
					// those lists can update the top panel during play.
					objectiveScript.targetIconImages.Add (tempIngredientPrefab.transform.GetComponent<Image>());
					tempIngredientPrefab.transform.GetComponent<Image>().SetNativeSize();

					tempIngredientPrefab.transform.GetChild (1).GetComponent<Text> ().text = tempTargetRemainList [i].ToString ();
					objectiveScript.targetIconText.Add (tempIngredientPrefab.transform.GetChild (1).GetComponent<Text>());
				}
			}
		}

	}

	/// <summary>
	/// Fills the first count children of targetObj with shadowed ingredient sprites and remaining
	/// counts. count must not exceed the number of children or the length of targetName and
	/// targetRemain.
	/// </summary>
	void assignTopPanelPosition (GameObject targetObj, int count){
		
		objectiveTextIconScript.topPanelIconsObj = targetObj;

		for (int X = 0; X < count; X++) {
			Image targetObjImage = targetObj.transform.GetChild(X).GetComponent<Image>();
			
			string findIconImage = targetName[X].GetComponent<objProperties>().objectName;
			targetObjImage.sprite = Resources.Load<Sprite> (ingredientWithShadowPath + findIconImage);
			targetObj.transform.GetChild(X).GetComponent<Image>().SetNativeSize();

			//allow variable to adjust the image size of the ingredient on the TopPanel
			//it is unnessary, but in case want to add in smaller icons for top panel
			//variable: sizeMultiplier
			Vector2 originalSize = targetObjImage.GetComponent<RectTransform>().sizeDelta;
			// The native size is scaled by sizeMultiplier; for example, 80×60 with a multiplier of
			// 0.5 becomes 40×30.
			float newWidth = originalSize.x * sizeMultiplier;
			float newHeight = originalSize.y * sizeMultiplier;
			targetObjImage.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, newHeight);
			targetObjImage.color = new Color (1f, 1f, 1f);

			targetObj.transform.GetChild(X).GetChild(1).GetComponent<Text>().text = targetRemain[X].ToString();
		}
	}


	//==========
	//called by objectiveCloseBttn
	//variable 1: currentStatus
	void objectivePopupDeactivation(){

        // The status is set to inProgress before the tutorial check, so it already holds while a
        // tutorial is open.
        scriptManagerScript.gameStatusScript.currentStatus = gameStatus.gameStatuses.inProgress;
		objectivePopup.SetActive (false);

		// checkTutorial both decides and opens the tutorial; when it returns true, continueGame
		// starts the game after the tutorial closes.
		if (!checkTutorial ()) {
			triggerGameStart ();
		}
	}

	void triggerGameStart(){

		// The coroutine is started on basicSettingsScript, so its lifetime is tied to that
		// component rather than to this popup.
		scriptManagerScript.basicSettingsScript.StartCoroutine(scriptManagerScript.basicSettingsScript.startGame());
		GameObject objs = GameObject.Find ("objs");

		playBgFadeOutAnimation ();

		// An exact match on the model string selects the iPhone X slide-down animation; any other
		// model gets the default one.
		if (deviceCheckComponent.modelNumber == "iPhone X") {
			woodenPanel.GetComponent<Animator> ().Play ("iPhoneXTopPanelSlideDown");
		} else {
			woodenPanel.GetComponent<Animator> ().Play ("TopPanelSlideDown");
		}
	}

	/// <summary>
	/// Starts the win sequence: the star text comes after delayedWinMsgS, and the cannon ball,
	/// aimer and recipe script are removed at once so no more regular shots are played.
	/// </summary>
	public void triggerWin(){
		Debug.Log ("triggerWin");
		Invoke ("showWinStyleText", delayedWinMsgS);
        scriptManagerScript.cannonScript.removeCannonBall();

        scriptManagerScript.cannonScript.triggerAimer(false);

        scriptManagerScript.collectorManagerScript.removeRecipeScript();
	}

	void showWinStyleText(){
		Debug.Log ("showWinStyleText");
		if (textAnimeComponent == null) {
			textAnimeComponent = scriptManagerScript.textAnimeControllerScript;
		}

		// The text animation is picked by star count, index starAwarded - 1; a count outside 1 to
		// 3 plays none, but the bonus stage still starts.
		if (objectiveScript.starAwarded == 1) {
			Debug.Log ("show 1 star style text");
			textAnimeComponent.disableStyleText = true;
			textAnimeComponent.checkTriggerCondition (textAnimeComponent.starAwardAnimation [0], true);
		} else if (objectiveScript.starAwarded == 2) {
			Debug.Log ("show 2 stars style text");
			textAnimeComponent.disableStyleText = true;
			textAnimeComponent.checkTriggerCondition (textAnimeComponent.starAwardAnimation [1], true);
		} else if (objectiveScript.starAwarded == 3) {
			Debug.Log ("show 3 stars style text");
			textAnimeComponent.disableStyleText = true;
			textAnimeComponent.checkTriggerCondition (textAnimeComponent.starAwardAnimation [2], true);
		}

		// 2.6 s is passed as the wait before the first bonus ball, giving the star text time to
		// play.
		StartCoroutine (triggerBonusStage (2.6f));
	}

	/// <summary>
	/// Sets the bonusStage status. With shots left it waits and then spawns a ball with the bonus
	/// flag. With none left it marks all bonus balls fired and sets won right away.
	/// </summary>
	IEnumerator triggerBonusStage(float waitTime){
		Debug.Log ("triggerBonusStage");
		scriptManagerScript.gameStatusScript.currentStatus = gameStatus.gameStatuses.bonusStage;

		if (basicSettingsScript.shotsRemain > 0) {
			yield return new WaitForSeconds (waitTime);


			scriptManagerScript.cannonScript.checkSpawnBallCondition (true);
		} else {
			yield return new WaitForSeconds (0f);
			scriptManagerScript.ballManagerScript.allBonusBallFired = true;

			scriptManagerScript.gameStatusScript.currentStatus = gameStatus.gameStatuses.won;
		}
	}



	int achievementAlreadyAchieved;
	int extraAchievementAchieved;
	int goldEarnedFromAchievement;
	int playerGold;
	/// <summary>
	/// Polls until no ball is on the scene, no shots remain and no collector animation is playing.
	/// It then shows the win popup and saves rewards, stars, best score and unlocked level.
	/// </summary>
	public IEnumerator delayedWinPopup(){
		// All three conditions are needed so the popup does not open while bonus balls or
		// collection animations are still running.
		if (!scriptManagerScript.ballManagerScript.atLeastOneBallOnScene() && basicSettingsScript.shotsRemain == 0 && collectorManagerScript.numAnimeInPlay == 0) {
			yield return new WaitForSeconds (0f);
			Debug.Log ("triggerWinPopup");
		
			menuManagerComponent.dimBackgroundFadeEffect (true);


			// The rewards and saves run only while the popup is still hidden, so a second
			// successful pass does not award coins or stars twice.
			if (wonPopup.activeSelf == false) {
                basicSettingsScript.updateAchievement();

                scriptManagerScript.jsonAchievementComponent.updateAchievementList("levelCompleted", 1);
                
                scriptManagerScript.sfxControllerScript.playSound("SuccessGame", false);
					
				wonPopup.SetActive (true);

				wonPopup.GetComponent<Animator>().Play(enterSceneUpwardName);
				GAHelper.GAHelperInstance.logEvent("Interest", "Ingredients destoryed", "Level " + basicSettingsScript.currentLevel.ToString(), ingredientManagerComponent.ingredientsDestroyed);


                basicSettingsScript.calculateClearStageTimer();


				int hiScore = playerProgressionScript.getPlayerScore(basicSettingsScript.currentLevel, basicSettingsScript.levelDifficultyString, false);

				//update level unlocked
				int tempLevelUnlocked = basicSettingsScript.currentLevel + 1;
				// Unlocks the next level only when it is beyond the saved MainLevelUnlocked, so
				// replaying an earlier level never lowers it.
				if (tempLevelUnlocked > PlayerPrefs.GetInt ("MainLevelUnlocked"))
					PlayerPrefs.SetInt ("MainLevelUnlocked", tempLevelUnlocked);

				// Keeps the higher of the saved best score and this run's total.
				if (hiScore < basicSettingsScript.totalScore) {
					hiScore = (int)basicSettingsScript.totalScore;
				}

				// The true argument makes getPlayerScore return the star count saved for this
				// level and difficulty, which is compared with the stars earned now.
				achievementAlreadyAchieved = playerProgressionScript.getPlayerScore(basicSettingsScript.currentLevel, basicSettingsScript.levelDifficultyString, true);
				scriptManagerScript.jsonAchievementComponent.updateAchievementList("stars", objectiveScript.starAwarded);

				//check if it has achieved all the 3 achievements star to be given from this level...
				if (objectiveScript.starAwarded > achievementAlreadyAchieved) {
                    // Coins are paid only for stars above the saved best. Example: 3 stars now, 1
                    // saved and 10 gold per star gives 2 extra stars and 20 coins.
                    extraAchievementAchieved = objectiveScript.starAwarded - achievementAlreadyAchieved;

                    // The coins are added to PlayerCurrency right away and also reported to the
                    // achievement list.
                    goldEarnedFromAchievement = extraAchievementAchieved * objectiveScript.goldEarnPerStarAward;

                    //-----coin earned text preview-----
                    coinsEarnedText.text = "+" + (goldEarnedFromAchievement );
                    scriptManagerScript.jsonAchievementComponent.updateAchievementList("coinsAchieved", goldEarnedFromAchievement);

    				playerGold = PlayerPrefs.GetInt ("PlayerCurrency") + goldEarnedFromAchievement;
    				PlayerPrefs.SetInt ("PlayerCurrency", playerGold);
					
					Debug.Log ("won 1");
				} else {
                    //-------disable the coin image
					winCoinImage.enabled = false;
					// With no new stars, the coin image is hidden and "Well done" is shown instead
					// of a coin amount.
					wellDoneText.text = LocaleHelper.Instance.GetLocalizedValue ("Well_Done!");
					coinsEarnedText.text = string.Empty;
				}

				//update level score 
				playerProgressionScript.modifyPlayerScore(basicSettingsScript.currentLevel, basicSettingsScript.levelDifficultyString, Mathf.Max (objectiveScript.starAwarded, achievementAlreadyAchieved), hiScore);
			}

			// Looks these texts up by GameObject name, so they must exist and be active in the
			// scene when this runs.
			GameObject.Find("finalScoreText").GetComponent<Text>().text = basicSettingsScript.totalScore.ToString();
			GameObject.Find ("winPopupLevelText").GetComponent<Text> ().text = LocaleHelper.Instance.GetLocalizedValue ("Level") + " " + basicSettingsScript.currentLevel.ToString ();
			winSuccess.text = LocaleHelper.Instance.GetLocalizedValue ("Success");
			winNext.text = LocaleHelper.Instance.GetLocalizedValue ("Next");

            // starAnimePlayed makes sure the stars are revealed only once, even if this part runs
            // again.
            if (!starAnimePlayed)
            {
                starAnimePlayed = true;
                Invoke("playStarAnimation", 0.5f);
            }

		} else {
			// When the board is not idle yet, it tries again 0.1 s later in a new coroutine and
			// this one ends.
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (delayedWinPopup ());
		}
	}

    private float winPopupAnimeTime;
    private bool starAnimePlayed = false;
    /// <summary>
    /// Turns on one star every 0.15 s until starAwarded stars are shown; starObjects needs at least
    /// that many entries.
    /// </summary>
    void playStarAnimation()
    {
        if (numOfStarAnimePlayed < objectiveScript.starAwarded)
        {
            starObjects[numOfStarAnimePlayed].SetActive(true);
            numOfStarAnimePlayed++;
            Invoke("playStarAnimation", 0.15f);
        }
    }
    
    private RuntimeAnimatorController winPopupRuntimeAnimatorCtr;
    
    private int numOfStarAnimePlayed = 0;

	/// <summary>
	/// Replay reloads the Level scene after adjusting hearts by +1 and then -1. Continuing goes to
	/// the Map and gives back a heart unless lives are already at the maximum.
	/// </summary>
	public void wonPopupButton(bool replayLevel){
		wonPopup.SetActive (false);

		if (replayLevel) {
			playerManagerScript.adjustPlayerHearts (1, true);
			playerManagerScript.adjustPlayerHearts (-1, true);
			scriptManagerScript.loadScreenScript.loadSceneAnime ("Level");
		} else {
			
			scriptManagerScript.loadScreenScript.loadSceneAnime ("Map");

			playerManager thePlayerManager = GameObject.Find ("Managers").GetComponent<playerManager> ();

			if (!thePlayerManager.hasMaxLives ())
				thePlayerManager.adjustPlayerHearts (1, true);
		}

	}
		
	/// <summary>
	/// Opens the out-of-eggs offer with its price and the player's coins. The Animator's enabled
	/// flag marks the popup as open, so a second call only refreshes the titles.
	/// </summary>
	void outOfEggsPopup(){
		outOfEggTitle.text = LocaleHelper.Instance.GetLocalizedValue ("Out_of_egg");
		outOfEggGetEggs.text = LocaleHelper.Instance.GetLocalizedValue ("Get_3_Eggs");

		if (outOfEggPopup.GetComponent<Animator> ().enabled == false) {
			Debug.Log ("trigger outOfEggsPopup");

			popupActivated = PopupActivated.OutOfEggPopup;


			menuManagerComponent.buttonAvailability (false);

			outOfEggPopup.SetActive (true);

			outOfEggPopup.GetComponent<Animator>().enabled = true;

			menuManagerComponent.dimBackgroundFadeEffect (true);

			revivalCostText.text = LocaleHelper.Instance.GetLocalizedValue ("for") + " " + revivalCost.ToString ();

			outOfEggCoinText.text = PlayerPrefs.GetInt ("PlayerCurrency").ToString ();

		} else {
			Debug.Log ("don't trigger outOfEggsPopup + nothing");
		}

		// Runs on every call, even when the popup was already open.
		Invoke ("triggerFreeEggLoopAnimation", 2.5f);
	}

	void triggerFreeEggLoopAnimation(){
		watchVideoAnimator.enabled = true;
	}

	#region Get Extra Moves
	/// <summary>
	/// forFree asks the ad manager for the extra-lives ad. Otherwise the moves are bought with
	/// coins or the store opens.
	/// </summary>
	public void getExtraMoves(bool forFree){

		if (forFree) {
			adManagerScript.extraLivesAd ();
		} else {
			//if player have enough coins... buy the extra moves... else, popup
			if (scriptManagerScript.playerManagerScript.checkCurrency (revivalCost)) {
				// A purchase charges revivalCost, adds extraMovesViaCoins shots, slides the popup
				// out, resumes play and removes any store page.
				playerManagerScript.modifyCurrency (-revivalCost);
				basicSettingsScript.shotsRemain += objectiveScript.extraMovesViaCoins;

				GAHelper.GAHelperInstance.logEvent ("Behaviour", "Extra moves purchased", string.Empty, 0L);

				switchAnimator ("outOfEggs");
				resumeGame ();

				createDestroyStorePage (false);

			} else {
				Debug.Log ("not enough gold... trigger buy gold popup");
				// Without enough coins the store opens on top, and the out-of-eggs popup is hidden
				// while popupActivated still records it as the one to come back to.
				createDestroyStorePage (true);
				storeComponent.activatePopup ();
				popupActivated = PopupActivated.OutOfEggPopup;
				triggerOutOfEggPopup (false);
			}
		}
	}

	/// <summary>
	/// Adds extraMovesForFree shots and resumes play the same way as a coin purchase.
	/// </summary>
	public void giveLivesResumeGame(){
		basicSettingsScript.shotsRemain += objectiveScript.extraMovesForFree;

		switchAnimator ("outOfEggs");
		resumeGame ();

		createDestroyStorePage (false);
	}
	#endregion

	#region Enable/Disable the OutOfEggPopup
	void enableOutOffEggPopup(){
		outOfEggPopup.SetActive (true);
	}

	/// <summary>
	/// Also turns the Animator off, which lets outOfEggsPopup open this popup again.
	/// </summary>
	void disableOutOfEggPopup(){
		outOfEggPopup.SetActive (false);
		outOfEggPopup.GetComponent<Animator> ().enabled = false;
	}

	public void triggerOutOfEggPopup(bool triggerEnable){
		if (triggerEnable) {
			
			if (storePage != null || storePage.GetComponent<StorePopup> ().inAction == false) {
				popupActivated = PopupActivated.OutOfEggPopup;
				// Shows the popup again after the length of the store animator's second clip, so
				// storeComponent must already be set.
				Invoke ("enableOutOffEggPopup", storeComponent.storeAnimator.runtimeAnimatorController.animationClips [1].length);
			}
		} else {
			disableOutOfEggPopup ();
		}
	}
	#endregion

	/// <summary>
	/// Returns to play after extra moves: buttons on, status inProgress, the shots counter
	/// refreshed, the end-of-game and popup flags cleared, and the cannon asked to spawn a regular
	/// ball.
	/// </summary>
	void resumeGame(){
		menuManagerComponent.buttonAvailability (true);

		scriptManagerScript.gameStatusScript.currentStatus = gameStatus.gameStatuses.inProgress;
		GameObject.Find ("shotsRemainText").GetComponent<Text> ().text = basicSettingsScript.shotsRemain.ToString();
		basicSettingsScript.endGame = false;
		scriptManagerScript.basicSettingsScript.triggerPopup = false;
		scriptManagerScript.cannonScript.checkSpawnBallCondition (false);

		// Clears canContinue on the objective component next to basicSettingsScript.
		basicSettingsScript.GetComponent<objective> ().canContinue = false;

		outOfEggPopup.SetActive (false);
		menuManagerComponent.dimBackgroundFadeEffect (false);
	}

	#region Fail Popup
	/// <summary>
	/// Sets the failed title and shows one heart per saved life, up to maxLives; playerHearts needs
	/// at least maxLives entries.
	/// </summary>
	public void triggerHeart () {
		failedPopup.transform.Find ("Canvas").Find ("levelText").GetComponent<Text> ().text = LocaleHelper.Instance.GetLocalizedValue ("Level") + " " + basicSettingsScript.currentLevel + " " + LocaleHelper.Instance.GetLocalizedValue ("Failed");

		foreach (GameObject heart in playerHearts) {
			heart.SetActive (false);
		}

		// Example: maxLives 5 and PlayerLives 3 show hearts 0 to 2 and hide hearts 3 and 4.
		for (int i = 0; i < playerManagerScript.maxLives; i++) {
			if (i < PlayerPrefs.GetInt ("PlayerLives")) {
				playerHearts [i].SetActive (true);
			}
		}
	}

	/// <summary>
	/// With lives left the failed popup appears with a flashing heart; at zero lives the
	/// out-of-hearts popup appears instead.
	/// </summary>
	public void delayTriggerFailPopup(){
		if (PlayerPrefs.GetInt ("PlayerLives") > 0) {
			triggerFailedPopup (true, true);
		} else {
			triggerOutOfHeartsPopup (true);
		}
	}

	private bool showedFailPopup = false;
	/// <summary>
	/// triggerEnable shows or hides the popup; triggerFlashingHeart chooses whether the lost heart
	/// blinks.
	/// </summary>
	public void triggerFailedPopup(bool triggerEnable, bool triggerFlashingHeart){
		// The achievement update, the fail analytics event and the text setup run only on the
		// first call for this component.
		if (showedFailPopup == false) {
			showedFailPopup = true;

			basicSettingsScript.updateAchievement ();

			GAHelper.GAHelperInstance.logEvent ("Progression", "Game fail", "Level " + basicSettingsScript.currentLevel.ToString (), 0L);

			//set text localisation
			failedTitle.text = LocaleHelper.Instance.GetLocalizedValue ("Failed");
			failedRetry.text = LocaleHelper.Instance.GetLocalizedValue ("Retry");
		}

		Debug.Log ("failedPopup");

		if (triggerEnable) {
			menuManagerComponent.buttonAvailability (false);
			failedPopup.SetActive (true);
			popupActivated = PopupActivated.FailPopup;

			int heartsLeft = 0;

			//sometime the player lives increase... 
			//---the length of player hearts in the popup = max 5 hearts, else, it's counted as extra hearts after its > 5
			if (PlayerPrefs.GetInt ("PlayerLives") >= 5) {

				// With 5 or more lives no heart flashes and only the lives above maxLives are
				// shown. Example: 7 lives and maxLives 5 show "+2".
				int leftOverPlayerLives = PlayerPrefs.GetInt ("PlayerLives") - playerManagerScript.maxLives;

				if (leftOverPlayerLives > 0)
					extraHeartText.text = "+" + leftOverPlayerLives;
				else
					extraHeartText.text = string.Empty;
				
			} else {
				foreach(GameObject heart in playerHearts){
					heart.SetActive (false);
				}

				// Below 5 lives, hearts 0 to lives - 1 are shown and the heart at index lives is
				// the one that flashes. Example: 2 lives show hearts 0 and 1 and flash heart 2.
				// The fixed 5 means playerHearts needs at least 5 entries.
				heartsLeft = PlayerPrefs.GetInt ("PlayerLives");
				flashingHeartObj = playerHearts [heartsLeft];

				for (int i = 0; i < heartsLeft; i++) {
					playerHearts [i].SetActive (true);
				}

				// Three flashes are set here, and flashingHeart counts them down.
				numberOfFlashes = 3;
				Debug.Log ("player lives = " + PlayerPrefs.GetInt ("PlayerLives"));
				if (triggerFlashingHeart) {
				
					StartCoroutine (flashingHeart (heartFleshRateInSec));
				}
			}

		} else {
			failedPopup.SetActive (false);
			failedPopup.GetComponent<Animator>().enabled = false;
		}
	}

	/// <summary>
	/// Each pass hides the heart for one interval and shows it for one interval, then starts the
	/// next pass until the count runs out. At the end the heart is left hidden. With 3 flashes at
	/// 0.3 s this takes 1.8 s.
	/// </summary>
	IEnumerator flashingHeart(float heartFleshRateInSec){
		flashingHeartObj.SetActive (false);
		yield return new WaitForSeconds (heartFleshRateInSec);
		flashingHeartObj.SetActive (true);
		yield return new WaitForSeconds (heartFleshRateInSec);

		numberOfFlashes--;

		if (numberOfFlashes > 0)
			StartCoroutine (flashingHeart (heartFleshRateInSec));
		else 
			flashingHeartObj.SetActive (false);
	}

	/// <summary>
	/// Restarts the level only when hasMinLives returns false.
	/// </summary>
	public void triggerRetryButton(){
		if (!scriptManagerScript.playerManagerScript.hasMinLives ()) {
			scriptManagerScript.restart ();
			GAHelper.GAHelperInstance.logEvent ("Progression", "Restart per level", "Level " + basicSettingsScript.currentLevel.ToString (), 0L);
		}
	}
	#endregion


	/// <summary>
	/// Dims the screen and sets the lost status at once, then after delayedFailMsgS plays the fail
	/// sound and chooses the popup.
	/// </summary>
	public IEnumerator delayedFailMsg(){

		menuManagerComponent.dimBackgroundFadeEffect (true);

		scriptManagerScript.gameStatusScript.currentStatus = gameStatus.gameStatuses.lost;

		yield return new WaitForSeconds (delayedFailMsgS);
		scriptManagerScript.sfxControllerScript.playSound ("FailGame", false);

		// While canContinue is set, extra moves are offered first; otherwise the loss goes to the
		// failed or out-of-hearts popup.
		if (objectiveScript.canContinue) {
			Debug.Log ("outOfEggPopup");
			outOfEggsPopup ();
		} else {
			// Sets the yellow button under failedPopup to use the flashingHeart effect.
			failedPopup.transform.Find ("Bttn-yellow").GetComponent<levelUIButton> ().buttonEffect = "flashingHeart";

			if (PlayerPrefs.GetInt ("PlayerLives") > 0) {
				triggerFailedPopup (true, true);
			} else {
				triggerOutOfHeartsPopup (true);
			}
		}
	}

	///////////////////////////
	public void triggerOutOfHeartsPopup(bool triggerEnable){
		// Shows the refill offer with retryCost and current coins, and turns the other level
		// buttons off.
		Debug.Log ("triggerOutOfHeartsPopup()");
		if (triggerEnable) {

			//set text localisation
			outOfHeartTitle.text = LocaleHelper.Instance.GetLocalizedValue ("Failed");

			menuManagerComponent.buttonAvailability (false);
			outOfHeartPopupUp.SetActive (true);

			retryCostText.text = LocaleHelper.Instance.GetLocalizedValue ("for") + " " + retryCost.ToString ();
			outOfHeartCoinText.text = PlayerPrefs.GetInt ("PlayerCurrency").ToString ();
			popupActivated = PopupActivated.OutOfHeartPopup;

		} else {
			outOfHeartPopupUp.SetActive (false);
		}
	}




	/// <summary>
	/// Only asks the ad manager to show the free-retry ad.
	/// </summary>
	public void watchVideoGetFreeRetry(){
		
		adManagerScript.freeRetryLevelAd (); 
	}

	/// <summary>
	/// With enough coins, 5 hearts are given, retryCost is charged, and the failed popup replaces
	/// this one without a flashing heart. Otherwise the store opens and this popup is hidden.
	/// </summary>
	public void refillAllHearts(){
		if (scriptManagerScript.playerManagerScript.checkCurrency (retryCost)) {
			playerManagerScript.adjustPlayerHearts (5, false);
			playerManagerScript.modifyCurrency (-retryCost);

			triggerOutOfHeartsPopup (false);
			Debug.Log ("deactivate fail popup");
			triggerFailedPopup (true, false);
		} else {
			createDestroyStorePage (true);
			storeComponent.activatePopup ();
			popupActivated = PopupActivated.OutOfHeartPopup;
			Debug.Log ("deactivate outOfHeart popup");
			outOfHeartPopupUp.SetActive (false);
			Debug.Log ("deactivate outOfHeart popup_end");
		}
	}





	/// <summary>
	/// Keeps at most one store page. It is created from the prefab when missing and destroyed when
	/// createStorePage is false.
	/// </summary>
	public void createDestroyStorePage(bool createStorePage){
		Debug.Log ("createDestroyStorePage()");
		if (createStorePage == true) {
			
			if (storePage == null) {

				storePage = Instantiate (storePagePrefab);
				Debug.Log ("store page created");

				//---assign the camera for the canvas so that it can receive touch/click event---
				storePage.GetComponent<Canvas> ().worldCamera = Camera.main;

				// The StorePopup component sits on the first child of the instantiated page.
				storeComponent = storePage.transform.GetChild (0).GetComponent<StorePopup> ();

				// On devices reporting "iPad", the store content is scaled to 0.8.
				if (deviceCheckComponent.modelNumber == "iPad") {
					storeComponent.transform.GetChild (0).transform.localScale = new Vector2 (0.8f, 0.8f);
				}
			}
		} else {
			// Unity's null check treats the destroyed page as null, so a later call builds a new
			// one. storeComponent still points to the old component until then.
			Destroy (storePage);
		}
	}


	/// <summary>
	/// Only "MainMenu", "Map" and "Level" load a scene; any other name does nothing.
	/// </summary>
	public void loadScene(string sceneName){

		switch (sceneName) {
		case "MainMenu":
			scriptManagerScript.loadScreenScript.loadSceneAnime ("MainMenu");
			break;
		case "Map":
			scriptManagerScript.loadScreenScript.loadSceneAnime ("Map");
			break;
		case "Level":
			scriptManagerScript.loadScreenScript.loadSceneAnime ("Level");
			break;
		}
	}



	/// <summary>
	/// Plays the exit of the named popup; names that are not listed do nothing.
	/// </summary>
	public void switchAnimator(string popupTypes){

		switch (popupTypes) {
		// Swaps in the move-down controller with root motion and resets the popup's position, then
		// hides it after 0.5 s through objectivePopupDeactivation.
		case "objective":
			objectivePopup.GetComponent<Animator> ().applyRootMotion = true;
			objectivePopup.GetComponent<Animator>().runtimeAnimatorController = popupMoveDown;
			objectivePopup.transform.position = new Vector2 (0f, 0f);
			Invoke ("objectivePopupDeactivation", 0.5f);
			break;
		case "win":
			wonPopup.GetComponent<Animator>().Play(leaveSceneDownwardName);
			break;
		case "outOfEggs":
			// The Animator is enabled only while outOfEggsPopup has the popup open, so this exit
			// plays only in that state.
			if (outOfEggPopup.GetComponent<Animator> ().enabled == true) {
				outOfEggPopup.GetComponent<Animator> ().Play (leaveSceneDownwardName);
			}
			break;
		case "fail":
			failedPopup.GetComponent<Animator> ().Play (leaveSceneDownwardName);
			break;
		}
	}

}
