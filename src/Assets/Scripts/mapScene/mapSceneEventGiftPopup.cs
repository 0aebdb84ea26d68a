/*
 * Runs the event gift box popup, where opening a box uses up one stored box and grants one life, a
 * fixed coin amount and a random character skin. distributeGift applies all three rewards before
 * any animation starts. The animation coroutines then reveal them in turn, hearts, then coins,
 * then an egg that hatches the skin. Each object shown through objectTracker is recorded in
 * activeObjectList, so deactivatePopup can hide exactly what was shown. Like the other map popups,
 * it raises mapUI's numOfPopupEnabled when opened and lowers it when closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapSceneEventGiftPopup : MonoBehaviour 
{
	private enum giftTypes {Lives, Coins, EasterEgg, CharacterSkins};
	/// <summary>
	/// Stage of the reveal sequence, set to Lives by distributeGift and moved forward by
	/// spawnGiftAnimation.
	/// </summary>
	private giftTypes giftType;	

	public List<Sprite> eggSpriteList = new List<Sprite>();
	public Sprite[] drawableSkins;

	public GameObject exMarkImage;
	public GameObject backgroundObj;
	public Animator dimBackgroundAniamtor;
	public Image panelImage;

	public GameObject giftObj;
	public GameObject eggObj;
	public Sprite basketSprite;
	private Sprite eggSprite;
	public Animator eggAnimator;
	public RuntimeAnimatorController shakeAnimeRunTimeCtrl;
	public float shakeAnimeTime;
	public RuntimeAnimatorController expandAnimeRuntimeCtrl;
	public float expandAnimeTime;

	public GameObject coinObj;
	public GameObject heartObj;

	public GameObject characterObj;
	public Image characterImage;

	public GameObject popupBaseObj;

	public GameObject openBtnObj;
	public Text open;

	public GameObject selectBtnObj;
	public Text select;

	public GameObject storeButtonObj;
	public Text wantMore;

	public GameObject closeBtnObj;

    public GameObject bgGrowEffect;
    public GameObject speechBubble;
    public Text speechBubbleText;

	public GameObject outOfBoxesTextObj;
	public Text outOfBoxes;

	public Color defaultColor;
	public Color grayColor;

	public Text dailyGiftCountdownTimer;

	private GameObject chosenGift;
	private Animator giftBoxAnimator;

	private bool setLanguage;
	private Sprite chosenCharacterSkin;
	
	public mapUI mapUIScript;
	private jsonProgression playerProgressScript;
	private sfxController sfxComponent;

	//enables object to be visable
	private Color visableColor = new Color(1, 1, 1, 1);
	/// <summary>
	/// Coins granted per opened box; it is both added to PlayerCurrency and shown in the speech
	/// bubble.
	/// </summary>
	private int coinsAmount = 10;

	/// <summary>
	/// Objects that objectTracker has shown, so deactivatePopup can hide them all at once.
	/// </summary>
	private List<GameObject> activeObjectList = new List<GameObject>();

	void Awake ()
	{
		
	}
	
	void Start ()
	{
		if (giftBoxAnimator == null) 
		{
			giftBoxAnimator = giftObj.GetComponent<Animator>();
		}
		playerProgressScript = GameObject.Find("playerProgression").GetComponent<jsonProgression>();
		sfxComponent = GameObject.Find("sfxController").GetComponent<sfxController>();
		// Clip lengths taken from the controllers replace any times set in the inspector.
		shakeAnimeTime = shakeAnimeRunTimeCtrl.animationClips[0].length;
		expandAnimeTime = expandAnimeRuntimeCtrl.animationClips[0].length;
	}

	public void receivedFirstEventGift() 
	{
		// A one-time bonus box: the ObtainedEventGift flag is set to 1, so later calls add
		// nothing.
		if (PlayerPrefs.GetInt("MainLevelUnlocked") > 5 && PlayerPrefs.GetInt("ObtainedEventGift") == 0) 
		{
			int giftBoxes = PlayerPrefs.GetInt ("EventGiftBoxes") + 1;
			PlayerPrefs.SetInt ("EventGiftBoxes", giftBoxes);
			PlayerPrefs.SetInt ("ObtainedEventGift", 1);
		}
	}

	public void checkEnableCondition() 
	{
		// Without a stored box count the notification button stays hidden. Once the key exists the
		// button is shown and its look refreshed.
		if (!PlayerPrefs.HasKey("EventGiftBoxes")) 
		{
			mapUIScript.eventGiftNotificationButton.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("MainLevelUnlocked") > 5 || PlayerPrefs.HasKey("EventGiftBoxes")) 
		{
			mapUIScript.eventGiftNotificationButton.SetActive(true);
			triggerNotificationBtn();
		}
		else 
		{
			mapUIScript.eventGiftNotificationButton.SetActive(false);
		}
	}

	public void activatePopup() 
	{
		Debug.Log("setlanguage = " + setLanguage);
		// Localized labels are set only on the first opening, guarded by setLanguage.
		if (!setLanguage) 
		{
			setLanguage = true;
			open.text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("Open");
			select.text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("Select");
			wantMore.text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("want_more");
		}


		mapUIScript.numOfPopupEnabled ++;
		this.gameObject.SetActive(true);

		characterImage.enabled = true;
		// Resets the gift box to a still, visible image before objects are tracked and the open
		// button is chosen.
		giftObj.GetComponent<Animator>().enabled = false;
		giftObj.GetComponent<Image>().enabled = true;

		objectTracker(true, popupBaseObj);
		objectTracker(true, giftObj);
		objectTracker(true, closeBtnObj);

		getOpenButton();
		playFadeInAnimation();
	}

	public void deactivatePopup() 
	{
		Debug.Log("deactive map scene event popup");
		mapUIScript.numOfPopupEnabled --;

		// Hides every object shown since opening, then empties the list so the next opening starts
		// fresh.
		foreach (GameObject obj in activeObjectList) 
		{
			obj.SetActive(false);
		}

		chosenGift = null;
		activeObjectList.Clear();
		float fadeOutAnimationTime = playFadeOutAnimation();
		// Deactivation waits for the fade-out length, then disableSelf lets mapUI carry on with
		// any queued popups.
		Invoke("disableSelf", fadeOutAnimationTime);
		Debug.Log("deactive popup");
	}

	void disableSelf() 
	{
		this.gameObject.SetActive(false);
		mapUIScript.checkPopupSequences();
	}

	public void triggerStorePage() 
	{
		deactivatePopup();
		mapUIScript.mapButtonComponent.storeButton();
	}

	public void triggerNotificationBtn() 
	{
		// With at least one box, child 0 of the button is shown and the button gets its default
		// colour; otherwise both are greyed out.
		if(haveAtLeastOneGiftBox())
		{
			mapUIScript.eventGiftNotificationButton.transform.GetChild(0).gameObject.SetActive(true);
			mapUIScript.eventGiftNotificationButton.GetComponent<Image>().color = defaultColor;
		}

		else {
			mapUIScript.eventGiftNotificationButton.transform.GetChild(0).gameObject.SetActive(false);
			mapUIScript.eventGiftNotificationButton.GetComponent<Image>().color = grayColor;
		}
	}

	public void enableExMarkImage()
	{
		exMarkImage.SetActive(true);
	}

	public void disableExMarkImage()
	{
		exMarkImage.SetActive(false);
	}

	public void openGift() 
	{
		// The box count is lowered without checking for zero here; the open button is shown only
		// when getOpenButton finds at least one box.
		GameObject.Find("Managers").GetComponent<JsonAchievement>().updateAchievementList("giftsOpened", 1);

		int giftBoxes = PlayerPrefs.GetInt("EventGiftBoxes") - 1;
		PlayerPrefs.SetInt("EventGiftBoxes", giftBoxes);
		
		distributeGift();

        // Set before the coroutine starts so the first reveal, the heart, shows the one-life text.
        speechBubbleText.text = "+1 " + Singleton<LocaleHelper>.Instance.GetLocalizedValue("Heart");
        StartCoroutine( openGiftAnimation() );
		objectTracker(false, openBtnObj);
		objectTracker(false, closeBtnObj);
		triggerNotificationBtn();
	}
		
	private GameObject selectGift() 
	{
		if (PlayerPrefs.GetInt("eventGiftCycle") == 0) 
		{
			PlayerPrefs.SetInt("eventGiftCycle", 1);
			chosenGift = heartObj;
			int newHeartAmount = PlayerPrefs.GetInt("PlayerLives") + 1;
			PlayerPrefs.SetInt("PlayerLives", newHeartAmount);
		}
 		else if (PlayerPrefs.GetInt("eventGiftCycle") == 1) 
		{
			chosenGift = coinObj;
			PlayerPrefs.SetInt("eventGiftCycle", 2);
			int newCoinAmount = PlayerPrefs.GetInt("PlayerCurrency") + coinsAmount;
			PlayerPrefs.SetInt("PlayerCurrency", newCoinAmount);
		}
		else 
		{
			characterObj.GetComponent<Image>().sprite = getRandomEggSkin();
			chosenGift = characterObj;
			PlayerPrefs.SetInt("eventGiftCycle", 0);
			eggSprite = getRandomEggSkin();
		}
 		return chosenGift;
	}

	private void distributeGift()
	{
		// All rewards are paid here at once. The later coroutines only display them, starting from
		// the Lives stage.
		giftType = giftTypes.Lives;
		int newHeartAmount = PlayerPrefs.GetInt("PlayerLives") + 1;
		PlayerPrefs.SetInt("PlayerLives", newHeartAmount);
		int newCoinAmount = PlayerPrefs.GetInt("PlayerCurrency") + coinsAmount;
		PlayerPrefs.SetInt("PlayerCurrency", newCoinAmount);
		characterImage.sprite = getRandomEggSkin();
		// The drawn skin is stored in characterImage.sprite, which the final reveal later reads
		// for its localized name.
		saveToJson("eggSkin", characterImage.sprite);
	}

	private IEnumerator openGiftAnimation()
	{
		// Turning the gift off and back on leaves one list entry and reactivates it before the
		// open animation plays.
		objectTracker(false, giftObj);
		objectTracker(true, giftObj);
		giftBoxAnimator.enabled = true;
		giftBoxAnimator.Play("gift-open");
        sfxComponent.playSound("GiftShakeS", false);
        // Wait a while
        yield return new WaitForSeconds(shakeAnimeTime - 2);
        objectTracker(true, bgGrowEffect);
        StartCoroutine( spawnGiftAnimation(heartObj) );
	}
	
	/// <summary>
	/// Shows one stage, then starts itself again for the next one: Lives leads to coinObj, Coins
	/// leads to eggObj, and EasterEgg ends the chain with the skin reveal.
	/// </summary>
	private IEnumerator spawnGiftAnimation(GameObject typeOfGift)
	{
        objectTracker(true, bgGrowEffect);
		objectTracker(true, typeOfGift);
        // Wait a while
        yield return new WaitForSeconds(1);


        if (giftType != giftTypes.EasterEgg)
		{
			if (giftType == giftTypes.Lives) 
			{
				Debug.Log("1");
				mapUIScript.updateHeartIcons();
			}
			else if (giftType == giftTypes.Coins) 
			{
				Debug.Log("2");
				mapUIScript.updateCurrencyText();
			}
			objectTracker(true, speechBubble);
			yield return new WaitForSeconds(1.5f);
			objectTracker(false, typeOfGift);
			objectTracker(false, speechBubble);

			if (giftType == giftTypes.Lives) 
			{
				giftType = giftTypes.Coins;
				speechBubbleText.text = "+" + coinsAmount + " " + Singleton<LocaleHelper>.Instance.GetLocalizedValue("Coins"); 
				StartCoroutine( spawnGiftAnimation(coinObj) );
			}
			else if (giftType == giftTypes.Coins) 
			{
				giftType = giftTypes.EasterEgg;
				// A random egg sprite is drawn here, separate from the skin chosen in
				// distributeGift.
				eggObj.GetComponent<Image>().sprite = getRandomEggBox();
				eggAnimator.runtimeAnimatorController = expandAnimeRuntimeCtrl;
				StartCoroutine( spawnGiftAnimation(eggObj) );
			}
		}
		else
		{	
			yield return new WaitForSeconds(1);
	
			eggAnimator.runtimeAnimatorController = shakeAnimeRunTimeCtrl;
			sfxComponent.playSound("GiftShakeS", false);
			// The skin is enlarged to three times its native size, so a 100 by 80 sprite becomes
			// 300 by 240.
			float scaleMultiplayer = 3f;
			RectTransform skinRectTran = characterObj.GetComponent<RectTransform>();
			characterObj.GetComponent<Image>().SetNativeSize();
			float skinNewWidth = skinRectTran.rect.width * scaleMultiplayer;
			float skinNewHeight = skinRectTran.rect.height * scaleMultiplayer;
			
			skinRectTran.sizeDelta = new Vector2(skinNewWidth, skinNewHeight);
			
			// The skin's sprite name, with spaces turned to underscores, is used as the
			// localization key for its name.
			speechBubbleText.text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("I_am") + " " + Singleton<LocaleHelper>.Instance.GetLocalizedValue(characterImage.sprite.name.Replace(' ', '_'));
			
			// Wait a while
			yield return new WaitForSeconds(shakeAnimeTime - 2);

			objectTracker(true, characterObj);
			
			// Wait a bit longer
			yield return new WaitForSeconds(1);
			objectTracker(false, eggObj);
			eggObj.GetComponent<Image>().enabled = true;
			objectTracker(true, speechBubble);
			// The chain ends here, and the select button leads to acceptGift.
			objectTracker(true, selectBtnObj);
			objectTracker(true, closeBtnObj);

		}

	}

    private void saveToJson(string typeOfData, Sprite targetSprite)
    {

        if (typeOfData == "eggSkin")
        {
			if (targetSprite != null)
			{
				// The skin is recorded by its sprite name with the value "1", then the progression
				// file is rewritten.
				playerProgressScript.modifyCharacterSkinData(false, targetSprite.name, "1");
				playerProgressScript.updateJsonFile(playerProgressScript.characterSkinDirectory, playerProgressScript.characterSkinNode);		
			}
			
			else {
				Debug.Log("UNABLE TO FIND SKIN");
			}
        }
    }
		
		bool haveAtLeastOneGiftBox() 
		{
			// A missing key reads as 0, so no stored count means no boxes.
			if (PlayerPrefs.GetInt("EventGiftBoxes") > 0) 
			{
				return true;
			}
			else 
			{
				return false;
			}
			
		}		

		void getOpenButton() 
		{
			// Shows the open button when a box remains; otherwise shows the out-of-boxes message
			// and the store button.
			if (haveAtLeastOneGiftBox()) 
			{
				objectTracker(true, openBtnObj);
			}
			
			else 
			{
				outOfBoxes.text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("you_are_out_of_boxes");
				objectTracker(true, outOfBoxesTextObj);
				objectTracker(true, storeButtonObj);
			}
		}

		
		/// <summary>
		/// Returns the popup to its closed-box state after a reveal, then picks the open or store
		/// option again from the remaining box count.
		/// </summary>
		public void acceptGift()
		{
			giftObj.GetComponent<Animator>().enabled = false;
			objectTracker(true, giftObj);
			objectTracker(false, speechBubble);
			objectTracker(false, bgGrowEffect);
			objectTracker(false, characterObj);
			giftObj.GetComponent<Image>().enabled = true;
			objectTracker(false, selectBtnObj);
			objectTracker(false, chosenGift);
			getOpenButton();
		}

    private Sprite getRandomEggBox()
    {
        // Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1 can
        // come up; an empty list leaves no valid index.
        return eggSpriteList[Random.Range(0, eggSpriteList.Count)];
    }

    private Sprite getRandomEggSkin()
    {
        Sprite randomSkin = drawableSkins[Random.Range(0, drawableSkins.Length)];
        Debug.Log("random skin = " + randomSkin.name);

        return randomSkin;
    }

	float playFadeInAnimation() {
		dimBackgroundAniamtor.Play("map_background_fade_in");
		return dimBackgroundAniamtor.runtimeAnimatorController.animationClips[0].length;
	}

	float playFadeOutAnimation() {
		Debug.Log("fade out");
		dimBackgroundAniamtor.Play("map_background_fade_out");
		return dimBackgroundAniamtor.runtimeAnimatorController.animationClips[1].length;
	}

    /// <summary>
    /// Adding makes any Image fully opaque white, activates the object and records it; removing
    /// deactivates it and drops one matching entry. A null target is only logged.
    /// </summary>
    private void objectTracker(bool addObject, GameObject targetObject)
  	{
		if (targetObject == null) 
		{
			Debug.Log("mapSceneEventGiftPopup: objectTracker()_targetObject is equal to null");
			return;
		}

    	if (addObject)
      	{
			if (targetObject.GetComponent<Image>() != null) 
			{
				targetObject.GetComponent<Image>().color = visableColor;
			}

       	 	targetObject.SetActive(true);
        	activeObjectList.Add(targetObject);
      	}
      	else
      	{
        	targetObject.SetActive(false);
        	activeObjectList.Remove(targetObject);
      	}
    }
}
