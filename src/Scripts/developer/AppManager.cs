using UnityEngine;

// On "Managers". A player without saved data (no playerManager.newPlayer key) gets the starting PlayerPrefs once,
// in Awake, before the other scripts read them in Start. developerControls calls assignData() to reset the save
// and triggerFpsDisplay() to show or hide the FPS counter.
public class AppManager : MonoBehaviour {

	[UnityEngine.Header("New Player")]
	public int startingLives = 5;
	public int startingCurrency = 0;

	private string levelDataPath = "LevelData/Level_";

	void Awake () {
		if (!PlayerPrefs.HasKey(newPlayerKey())) {
			Debug.Log("AppManager: new player");
			assignData();
		} else {
			// the levels shipped with this build
			PlayerPrefs.SetInt("MainLevelAvailable", countAvailableLevels());
		}
	}

	public void assignData () {
		playerManager playerManagerComponent = GetComponent<playerManager>();
		int lives = playerManagerComponent != null ? playerManagerComponent.maxLives : startingLives;

		// hearts, coins, progress
		PlayerPrefs.SetInt("PlayerLives", lives);
		PlayerPrefs.SetInt("PlayerCurrency", startingCurrency);
		PlayerPrefs.SetInt("MainLevelUnlocked", 1);
		PlayerPrefs.SetInt("MainLevelAvailable", countAvailableLevels());
		PlayerPrefs.SetInt("LastPlayedLevel", 1);
		PlayerPrefs.SetString("LastPlayedLevelDifficulty", "easy");

		// settings: music, sound effects and vibration on
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetInt("SFX", 1);
		PlayerPrefs.SetInt("Vibration", 1);

		// the in-level free video starts available
		PlayerPrefs.SetInt("InGamevideoAvailability", 1);

		// tutorials not seen yet (the 00_Tutorial level, the map tutorials, the power-up tips)
		PlayerPrefs.SetInt("CompletedTutorial", 0);
		PlayerPrefs.SetInt("CompletedGiftBoxTutorial", 0);
		PlayerPrefs.SetInt("CompletedEggGiftTutorial", 0);
		PlayerPrefs.SetInt("CompletedCharacterSelectionTutorial", 0);
		PlayerPrefs.SetInt("completedDeathTrapTutorial", 0);
		PlayerPrefs.SetInt("completedCrossExplosionTutorial", 0);
		PlayerPrefs.SetInt("completedRoundExplosionTutorial", 0);
		PlayerPrefs.SetInt("completedSplitEggTutorial", 0);
		PlayerPrefs.SetInt("completedEnlargeEggTutorial", 0);

		PlayerPrefs.SetInt(newPlayerKey(), 1);
		Debug.Log("AppManager: assigned new player data, levels available = " + PlayerPrefs.GetInt("MainLevelAvailable"));
	}

	public void triggerFpsDisplay () {
		FPSDisplay fpsDisplayComponent = GetComponent<FPSDisplay>();
		if (fpsDisplayComponent == null) {
			gameObject.AddComponent<FPSDisplay>();
			Debug.Log("AppManager: FPS display on");
		} else {
			fpsDisplayComponent.enabled = !fpsDisplayComponent.enabled;
			Debug.Log("AppManager: FPS display " + (fpsDisplayComponent.enabled ? "on" : "off"));
		}
	}

	// Level_1, Level_2, ... in Resources/LevelData, counted until the first one missing (Level_0 is the tutorial)
	private int countAvailableLevels () {
		int levels = 0;
		while (Resources.Load<TextAsset>(levelDataPath + (levels + 1)) != null) {
			levels++;
		}
		return levels;
	}

	private string newPlayerKey () {
		playerManager playerManagerComponent = GetComponent<playerManager>();
		return playerManagerComponent != null ? playerManagerComponent.newPlayer : "newPlayerKey";
	}
}
