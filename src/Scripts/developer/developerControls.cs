/*
 * Serves as a developer panel for the level scene. Its public methods are UI handlers that toggle
 * the button group, change hearts, time scale and coins, switch or load levels, and jump between
 * scenes. Awake and Start resolve references only when the loaded scene is "03_Level". Elsewhere,
 * handlers that use those references find them unset; the scene loaders, coin handlers, FPS toggle
 * and level unlock do not need them.
 */
using UnityEngine;
using UnityEngine.UI;

public class developerControls : MonoBehaviour {

	public GameObject gameManagerObj;
	GameObject cannonObj;

	basicSettings basicSettingsScript;
	JsonLoader jsonLoaderScript;
	tempSave tempSaveScript;
	ScriptManager scriptManagerScript;
	Text gameSpdTextScript;

	public GameObject devButton;
	public GameObject groupButtons;
	public Text endLeveTimerTextScript;

	public bool levelEditingMode;
	public bool lockCannonRotation;
	public bool hidePopup;

	Vector3 groupButtonsDefaultPos;

	Text devText;

	float gameSpeed = 1f;

	/// <summary>
	/// This starts true, so the first expandButton call collapses the group.
	/// </summary>
	bool hasExpanded = true;
	string devString = "D. Mode";

	public Text coinText;
	public Text levelText;
	public int coinsPerClick = 1000;

	bool testDimBackground;
	public GameObject dimBackground;

	public GameObject fadeSpriteObj;

	GameObject playerProgressionObj;
	jsonProgression playerProgressionScript;

	int totalCoins;

	int tempLevelInt;

	AppManager appManagerComponent;

	// Use this for initialization
	void Awake(){
		if(Application.loadedLevelName == "03_Level")
		{
			basicSettingsScript = gameManagerObj.GetComponent<basicSettings>();
			jsonLoaderScript = gameManagerObj.GetComponent<JsonLoader>();
			scriptManagerScript = gameManagerObj.GetComponent<ScriptManager>();

			GameObject tempSaveObj = GameObject.Find("tempSaveObj");
			tempSaveScript = tempSaveObj.GetComponent<tempSave>();

			cannonObj = GameObject.Find("cannon");
			devText = devButton.transform.GetChild(0).GetComponent<Text>();
			groupButtonsDefaultPos = groupButtons.transform.position;
		}
	}
	
	void Start () {
		if(Application.loadedLevelName == "03_Level"){
			devText.text = devString;

			fadeSpriteObj = GameObject.Find("FadeSprite");

			playerProgressionObj = GameObject.Find("playerProgression");
			playerProgressionScript = playerProgressionObj.GetComponent<jsonProgression>();
		}
	}

	void OnMouseDown(){
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void expandButton(){
		Vector2 buttonPos = groupButtons.transform.position;

		// Collapsing shows devString on the button. Expanding shows the current level and
		// refreshes the coin label from PlayerPrefs.
		if(hasExpanded){
			hasExpanded = false;
			groupButtons.SetActive(false);
			if(devText != null){
				devText.text = devString;
			}
		}
		else{
			hasExpanded = true;
			groupButtons.SetActive(true);
			if(devText != null){
				devText.text = " Level " + basicSettingsScript.currentLevel;
			}

			coinText.text = PlayerPrefs.GetInt("PlayerCurrency").ToString() + " " + Singleton<LocaleHelper>.Instance.GetLocalizedValue("Coins");
		}
	}

	public void addHeart(bool addHearts){
		// A heart is added or removed only while the player manager reports the limit is not yet
		// reached.
		if(addHearts && !scriptManagerScript.playerManagerScript.hasMaxLives()){
			scriptManagerScript.playerManagerScript.adjustPlayerHearts(1, true);
		}
		else if(!addHearts && !scriptManagerScript.playerManagerScript.hasMinLives()){
			scriptManagerScript.playerManagerScript.adjustPlayerHearts(-1, true);
		}
	}

	public void plusGameSpd(){
		// Steps are 0.1, and the check happens before adding, so the top speed lands just above
		// 99.5. minusGameSpd stops once the scale drops below 0.1. Float steps accumulate
		// rounding, so values such as 1.0 may read as 0.9999.
		if(Time.timeScale <= 99.5f){
			Time.timeScale += 0.1f;
			Debug.Log("Game speed = " + Time.timeScale);
		}
	}

	public void minusGameSpd(){
		if(Time.timeScale >= 0.1f){
			Time.timeScale -= 0.1f;
			Debug.Log("Game speed = " + Time.timeScale);
		}
	}

	public void switchLevel(bool isNext){
		if(isNext){
			playerProgressionScript.nextLevel();
		}
		else{
			playerProgressionScript.previousLevel();
		}
	}

	public void returnToMap(){
		scriptManagerScript.loadScreenScript.loadSceneAnime("Map");
	}

	public void loadLevelDirectly(){
		Application.LoadLevel("03_Level");
	}

	public void loadMapDirectly(){
		Application.LoadLevel("02_Map");
	}
	
	public void returnToSplash(){
		Application.LoadLevel("01_MainMenu");
	}
	
	public void restart(){
		// The current level is stored in tempSave before the level scene reloads.
		tempSaveScript.savedLevel = basicSettingsScript.currentLevel;
		Application.LoadLevel("03_Level");
	}

	public void resetAndLoadGame(){
		GameObject managerObj = GameObject.Find("Managers");
		AppManager appManager = managerObj.GetComponent<AppManager>();
		// Resetting runs AppManager.assignData, deletes the progression's local files and destroys
		// the progression object before returning to the main menu.
		appManager.assignData();

		playerProgressionScript.removeLocalFiles();
		Destroy(playerProgressionObj);

		Application.LoadLevel("01_MainMenu");
	}

	public void addCoins(){
		// Each click adds coinsPerClick, 1000 by default, to the stored "PlayerCurrency".
		totalCoins = PlayerPrefs.GetInt("PlayerCurrency") + coinsPerClick;
		PlayerPrefs.SetInt("PlayerCurrency", totalCoins);
		coinText.text = PlayerPrefs.GetInt("PlayerCurrency").ToString() + " " + Singleton<LocaleHelper>.Instance.GetLocalizedValue("Coins");
	}

	public void minusCoins(){
		totalCoins = PlayerPrefs.GetInt("PlayerCurrency") - coinsPerClick;
		// The total is clamped at zero. For example, 500 minus 1000 is stored as 0.
		if(totalCoins < 0){
			totalCoins = 0;
		}
		PlayerPrefs.SetInt("PlayerCurrency", totalCoins);
		coinText.text = PlayerPrefs.GetInt("PlayerCurrency").ToString() + " " +  Singleton<LocaleHelper>.Instance.GetLocalizedValue("Coins");
	}

	public void insertNumber(int digit){
		// Digits are appended as text, so pressing 1 and then 2 builds "12". loadLevel parses that
		// as level 12.
		levelText.text += digit.ToString();
	}

	public void loadLevel(){
		if(levelText.text != string.Empty){
			tempLevelInt = int.Parse(levelText.text);
			playerProgressionScript.loadLevel(tempLevelInt);
		}
	}

	public void clearLevelText(){
		levelText.text = string.Empty;
	}

	public void triggerFpsDisplay(){
		// The AppManager is looked up on first use and cached for later toggles.
		if(appManagerComponent == null){
			GameObject managers = GameObject.Find("Managers");
			appManagerComponent = managers.GetComponent<AppManager>();
		}

		appManagerComponent.triggerFpsDisplay();
	}

	public void unlockAllLevels(){
		// This unlocks all levels by setting the unlocked count to the stored available count.
		PlayerPrefs.SetInt("MainLevelUnlocked", PlayerPrefs.GetInt("MainLevelAvailable"));
	}
}
