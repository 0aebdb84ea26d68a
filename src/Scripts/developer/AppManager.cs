using UnityEngine;

// On "Managers": a new player's starting PlayerPrefs (Awake); developerControls' save reset and FPS counter.
public class AppManager : MonoBehaviour {

	private playerManager playerManagerComponent;

	void Awake () {
		playerManagerComponent = GetComponent<playerManager>();
		if (!PlayerPrefs.HasKey(playerManagerComponent.newPlayer)) {
			Debug.Log("AppManager: new player");
			assignData();
		} else {
			// the levels shipped with this build
			PlayerPrefs.SetInt("MainLevelAvailable", countAvailableLevels());
		}
	}

	public void assignData () {
		// hearts, coins, progress
		PlayerPrefs.SetInt("PlayerLives", playerManagerComponent.maxLives);
		PlayerPrefs.SetInt("PlayerCurrency", 0);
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

		PlayerPrefs.SetInt(playerManagerComponent.newPlayer, 1);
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
	public static int countAvailableLevels () {
		int levels = 0;
		while (Resources.Load<TextAsset>("LevelData/Level_" + (levels + 1)) != null) {
			levels++;
		}
		return levels;
	}
}
