/*
 * Runs the in-level pause menu and the end-of-game confirm menu, the music and sound toggles, and
 * the moves to the map or the level scene. Opening the pause menu stops time, locks cannon input
 * and zeroes camera shake. Closing it restores these and then shows the confirm menu through
 * leaveScene. The flag passed to leaveScene decides what triggerNewScene does later: reload the
 * level at the cost of a heart, or go to the map. Scene loads go through the loadScreen on
 * "FadeSprite", with time reset to normal first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class menuManager : MonoBehaviour {
	[UnityEngine.Header("Active Menus")]
	public GameObject inGameMenu;
	public GameObject endGameMenu;
	/// <summary>
	/// Resting position of the pause menu, read in Start; menus are moved to (0,0) to show them and
	/// back here to hide them.
	/// </summary>
	private Vector2 menuStartPos;
	public GameObject menuButton;
	private bool inGameMenuOn;
	[UnityEngine.Header("Sound Options")]
	public GameObject musicOnButton;
	public GameObject musicOffButton;
	public GameObject sfxOnButton;
	public GameObject sfxOffButton;

	public GameObject retryButton;
	public GameObject yesButton;
	[UnityEngine.Header("Background Dimmer")]
	public GameObject coverObj;
	public Animator dimBackgroundAniamtor;
	public Image dimBackgroundImage;
	[UnityEngine.Header("Player's Cannon")]
	public GameObject cannonObj;
	/// <summary>
	/// True only when opening the menu locked a cannon that was unlocked, so closing releases just
	/// that lock and leaves any other lock in place.
	/// </summary>
	bool readyToFire;
	public ScriptManager scriptManagerScript;
	private Button menuButtonScript;
	public Color coverActiveColor;

	public MusicController musicScript;
	public sfxController sfxScript;
	public GameObject audioObj;
	public CameraShake cameraShakeScript;
	/// <summary>
	/// Shake strength saved while the menu is open and put back when it closes.
	/// </summary>
	private float cameraShakeAmount;
	public Canvas menuCanvas;
	private playerManager playerManagerComponent;
	public basicSettings basicSettingsComponent;
	/// <summary>
	/// Set by leaveScene and read by triggerNewScene to choose between restarting and leaving.
	/// </summary>
	private bool restartLevel;
	private bool setText;
	public List<Text> areYouSureTextList = new List<Text>();
	public List<Text> loseLifeTextList = new List<Text>();

	void Awake(){
	}

	void Start () {


		menuStartPos = inGameMenu.transform.position;
		menuButtonScript = menuButton.GetComponent<Button>();

	}



	public void disableOnceTriggered(Button button){
		button.GetComponent<Button> ().interactable = false;
	}

	/// <summary>
	/// playerManager is looked up on "Managers" only the first time and then reused. Time scale
	/// goes back to 1 so the scene change runs even when called from the paused menu.
	/// </summary>
	public void triggerNewScene(Button button){
		if(playerManagerComponent == null){
			playerManagerComponent = GameObject.Find("Managers").GetComponent<playerManager>();
		}
		Time.timeScale = 1;
		sfxScript.playSound ("MenuClose",true);
		button.interactable = false;
		Debug.Log ("trigger new scene");
		// Logged on every call, whichever scene is loaded next, tagged with the current level
		// number.
		GAHelper.GAHelperInstance.logEvent("Progression", "Restart per level", "Level "+basicSettingsComponent.currentLevel.ToString(), 0);
		// A restart is chosen only when leaveScene(true) came first and hasMinLives() returns
		// false; it costs one heart and reloads "Level". Every other case loads "Map".
		if (restartLevel && !(playerManagerComponent.hasMinLives())){
			sfxScript.playSound ("MenuClose",true);
			playerManagerComponent.adjustPlayerHearts(-1, false);
			GameObject.Find("FadeSprite").GetComponent<loadScreen>().loadSceneAnime("Level");
			button.interactable = false;
		}
		else{
			GameObject.Find("FadeSprite").GetComponent<loadScreen>().loadSceneAnime("Map");
		}
	}

	public void triggerMapScene(){
		Time.timeScale = 1;
		GameObject.Find("FadeSprite").GetComponent<loadScreen>().loadSceneAnime("Map");
		sfxScript.playSound ("MenuClose",true);
	}
	public void triggerLevelScene(){
		Time.timeScale = 1;
		GameObject.Find("FadeSprite").GetComponent<loadScreen>().loadSceneAnime("Level");
		sfxScript.playSound ("MenuClose",true);
	}
	private void textLocalisation(){
		foreach(Text eachTxt in areYouSureTextList){
			eachTxt.text =  Singleton<LocaleHelper>.Instance.GetLocalizedValue("Are_you_sure");
		}
		foreach(Text eachTxt in loseLifeTextList){
			eachTxt.text =  Singleton<LocaleHelper>.Instance.GetLocalizedValue("You_will_lose_one_life");
		}
	}

	/// <summary>
	/// The confirm texts are localised on the first call only, and setText blocks repeats.
	/// </summary>
	public void triggerLevelMenu(bool triggerOn){
		if (setText == false){
			setText = true;
			textLocalisation();
		}
		if (triggerOn == true) {
			menuCanvas.gameObject.SetActive(true);
			cameraShakeAmount = cameraShakeScript.shakeAmount;
			cameraShakeScript.shakeAmount = 0;
			// The cannon is locked only if input was open, and readyToFire records that this menu
			// did it.
			if(cannonObj.GetComponent<cannonMovement>().lockPlayerInput == false){
				readyToFire = true;
				cannonObj.GetComponent<cannonMovement>().lockPlayerInput = true;	
			}
			sfxScript.playSound ("MenuClose",true);
			inGameMenuOn = true;
			Time.timeScale = 0.0f;//freeze everything expect UI
			inGameMenu.SetActive (true);//display optionScene
			// Passing false only shows the buttons that match the stored settings; nothing is
			// toggled.
			updateMusicButton(false);
			updateSfxButton(false);
			inGameMenu.transform.position = new Vector2 (0, 0);
			return;
		} else {
			menuCanvas.gameObject.SetActive (false);
			buttonAvailability(true);
			cameraShakeScript.shakeAmount = cameraShakeAmount;
			if(readyToFire){
				readyToFire = false;
				cannonObj.GetComponent<cannonMovement>().lockPlayerInput = false;	
			}
			inGameMenuOn = false;
			Time.timeScale = 1f;
			inGameMenu.transform.position = menuStartPos;
			inGameMenu.SetActive (false);
			// Closing ends by calling leaveScene(false), which clears restartLevel and brings up
			// endGameMenu at (0,0).
			leaveScene(false);
			return;
		}
	}

	public void buttonAvailability(bool setInteractable){
		if (setInteractable == true) {
			GameObject.Find("MenuButton").GetComponent<Button>().interactable = true;
		} else {
			GameObject.Find("MenuButton").GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Only a stored 1 counts as on; any other value, including the 0 that PlayerPrefs returns for
	/// a missing key, counts as off. With overwrite true the stored value is flipped and the two
	/// buttons swap.
	/// </summary>
	public void updateMusicButton(bool overwrite){
		if (PlayerPrefs.GetInt ("Music") == 1) {
			if(overwrite == true){
				sfxScript.playSound ("MenuClose",true);
				PlayerPrefs.SetInt("Music",0);
				Debug.Log ("trigger music " + PlayerPrefs.GetInt("Music"));
				musicOnButton.SetActive (false);
				musicOffButton.SetActive (true);
				return;
			}
			else{
				musicOnButton.SetActive (true);
				musicOffButton.SetActive (false);
				return;
			}
		} else {
			if(overwrite == true){
				sfxScript.playSound ("MenuClose",true);
				PlayerPrefs.SetInt("Music",1);
				Debug.Log ("trigger music " + PlayerPrefs.GetInt("Music"));
				musicOnButton.SetActive (true);
				musicOffButton.SetActive (false);
				return;
			}
			else{
				musicOnButton.SetActive (false);
				musicOffButton.SetActive (true);
				return;
			}
		}
	}

	/// <summary>
	/// Works like the music toggle but also sets sfxScript.sfxOn, so the sound controller follows
	/// the new setting without reading PlayerPrefs.
	/// </summary>
	public void updateSfxButton(bool overwrite){
		if (PlayerPrefs.GetInt ("SFX") == 1) {
			if(overwrite == true){
				sfxScript.playSound ("MenuClose",true);
				PlayerPrefs.SetInt("SFX",0);
				Debug.Log ("trigger sfx " + PlayerPrefs.GetInt("SFX"));
				sfxOnButton.SetActive (false);
				sfxOffButton.SetActive (true);
				sfxScript.sfxOn = false;
				return;
			}
			else{
				sfxOnButton.SetActive (true);
				sfxOffButton.SetActive (false);
				return;
			}
		} else {
			if(overwrite == true){
				sfxScript.playSound ("MenuClose",true);
				PlayerPrefs.SetInt("SFX",1);

				Debug.Log ("trigger sfx " + PlayerPrefs.GetInt("SFX"));
				sfxOnButton.SetActive (true);
				sfxOffButton.SetActive (false);
				sfxScript.sfxOn = true;
				return;
			}
			else{
				sfxOnButton.SetActive (false);
				sfxOffButton.SetActive (true);
				return;
			}
		}
	}



	/// <summary>
	/// Also hides the pause menu and shows the confirm menu; the flag is stored for triggerNewScene
	/// to read.
	/// </summary>
	public void leaveScene(bool resetLevel){
		restartLevel = resetLevel;
		inGameMenuOn = false;
		sfxScript.playSound ("MenuClose",true);
		inGameMenu.transform.position = menuStartPos;
		inGameMenu.SetActive (false);//hide optionScene
		endGameMenu.SetActive (true);
		endGameMenu.transform.position = new Vector2 (0, 0);
	}

	/// <summary>
	/// Gameplay music restarts based on the stored setting. An open pause menu closes through
	/// triggerLevelMenu(false); otherwise time resumes, the dimmer fades out and the menu button
	/// becomes usable again. In both cases the confirm menu is then hidden and any cannon lock this
	/// menu set is released.
	/// </summary>
	public void triggerCancel(){
		buttonAvailability(true);//true for enable, false for disable

		if (PlayerPrefs.GetInt ("Music") == 1) {
			musicScript.triggerGameplayMusic(true);
		} else {
			musicScript.triggerGameplayMusic(false);
		}

		if (inGameMenuOn) {
			triggerLevelMenu(false);
		} else {
			sfxScript.playSound ("MenuClose",true);
			endGameMenu.transform.position = menuStartPos;
			Time.timeScale = 1f;
			dimBackgroundFadeEffect(false);
			menuButtonScript.interactable = true;
		}
		endGameMenu.transform.position = menuStartPos;
		if(readyToFire){
			readyToFire = false;
			cannonObj.GetComponent<cannonMovement>().lockPlayerInput = false;	
		}

		endGameMenu.SetActive (false);//hide optionScene
	}

	/// <summary>
	/// While faded in, raycastTarget is on, so the dim image catches clicks meant for the elements
	/// behind it.
	/// </summary>
	public void dimBackgroundFadeEffect(bool fadeIn){
		if(fadeIn){
			dimBackgroundImage.raycastTarget = true;
			dimBackgroundAniamtor.Play("level_background_fade_in");
			return;
		}else{
			dimBackgroundImage.raycastTarget = false;
			dimBackgroundAniamtor.Play("level_background_fade_out");
			return;
		}
	}
}
