/*
 * Keeps player progress across scenes: one instance survives scene loads and any later copy is
 * destroyed in Awake. Start points at CharacterSkin.json and PlayerScore.json under
 * Application.persistentDataPath, creates either as an empty object if absent, parses both, and
 * ensures the skin file has a characterSkin object with Pong unlocked. Skin methods keep three
 * lists in step with that object and save the file after each toggle, while score methods read and
 * write per-level entries keyed by level number and difficulty suffix. Level navigation stores the
 * target level in the PlayerPrefs key LastPlayedLevel and then loads the 03_Level scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using System.IO;
using UnityEngine.UI;

public class jsonProgression : MonoBehaviour
{
	public string notes;
	private string fileName;
	public enum progressionData {
		playerProgress = 0,
		lastPlayedLevel = 1,
		levels = 2,
		starAwards = 3,
		hiScore = 4,
	}
	private JSONNode jsonNode;
	private string localDirectory;
	public string characterSkinDirectory;
	private string playerScoreDirectory;

	public JSONNode characterSkinNode;

	private JSONNode playerScoreNode;
	public List <GameObject> characterSelection = new List<GameObject>();
	public int cPlayerProgress = 1;
	public int cLastPlayedLevel = 1;
	public string ballPrefabsPath = "/Resources/Prefabs/02_Level/BallPrefabs/";
	private string characterSkinFileName = "CharacterSkin";
	private string characterSkinFileName_dev = "CharacterSkin_dev";
	public List <string> selectedCharacterList = new List<string>();
	public List <string> availableSkinList = new List<string>();
	public List <string> unavailableSkinList = new List<string>();
	/// <summary>
	/// Static handle to the surviving instance; Awake sets it on the first instance only.
	/// </summary>
	public static jsonProgression JsonProgression;
	public string currentScene = "03_Level";
	public int lastPlayedLevel = 1;
	private loadScreen loadScreenScript;
	public int playerLife;
	public string previousScene;
	public int heartCount;

	public progressionData data;
	private string difficultyString;
	private basicSettings basicSettingsComponent;

	void Awake() {
		// Any later copy is destroyed at once, so only the first instance keeps running and holds
		// the loaded files.
		if (JsonProgression) {
			DestroyImmediate (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			JsonProgression = this;
		}
	}

	void Start ()
	{
		fileName = characterSkinFileName;

		localDirectory = Application.persistentDataPath + "/"+fileName+".json";
		playerScoreDirectory = Path.Combine (Application.persistentDataPath, "PlayerScore.json");
		characterSkinDirectory = Path.Combine (Application.persistentDataPath, "CharacterSkin.json");

		// Needs an object named FadeSprite with a loadScreen in the scene where this instance
		// starts.
		loadScreenScript = GameObject.Find ("FadeSprite").GetComponent <loadScreen>();

		characterSkinNode = checkFilesAvailability (characterSkinDirectory, characterSkinNode);

		playerScoreNode = checkFilesAvailability (playerScoreDirectory, playerScoreNode);

		checkFile ();
	}

	/// <summary>
	/// Returns the parsed contents of path; a missing file is first written as {} so the result is
	/// an empty object. The node argument is only overwritten, never read.
	/// </summary>
	private JSONNode checkFilesAvailability(string path, JSONNode node) {
		if(!File.Exists (path)) {
			System.IO.File.WriteAllText (path, "{}");
			node = JSONNode.Parse (System.IO.File.ReadAllText (path));
			System.IO.File.WriteAllText (path, node.ToString ());
			return node;
		} 

		node = JSONNode.Parse (System.IO.File.ReadAllText (path));
		return node;
	}

	/// <summary>
	/// Writes StarAward and HiScore under a key such as Level 3_normal for level 3 on normal, then
	/// saves the whole score file; values are stored as given, without comparing to earlier ones.
	/// </summary>
	public void modifyPlayerScore(int currentLevel, string difficulty, int starAward, int score) {
		difficultyStringNamingConversion(difficulty);
		playerScoreNode["Level "+currentLevel + difficultyString].Add ("StarAward",new JSONData(starAward));
		playerScoreNode["Level "+currentLevel + difficultyString].Add ("HiScore",new JSONData(score));

		updateJsonFile (playerScoreDirectory, playerScoreNode);
	}

	/// <summary>
	/// Reads from the same keys; int.TryParse leaves 0 when the field is missing or not a number,
	/// so an unplayed level returns 0.
	/// </summary>
	public int getPlayerScore(int targetLevel, string difficulty, bool getStarAward) {
		int resultValue = 0;

		difficultyStringNamingConversion(difficulty);
		string levelString = "Level " + targetLevel.ToString() + difficultyString;
		if (getStarAward == true) {
			int.TryParse (playerScoreNode[levelString]["StarAward"].Value, out resultValue);
		} else {
			int.TryParse (playerScoreNode[levelString]["HiScore"].Value, out resultValue);
		}

		return resultValue;
	}

	/// <summary>
	/// Maps easy, normal and hard to the suffixes used in file keys; any other text leaves
	/// difficultyString as the previous call set it, so the next key reuses that suffix.
	/// </summary>
	private void difficultyStringNamingConversion(string inputString) {
		if (inputString == "easy") {
			difficultyString = string.Empty;
		} else if (inputString == "normal") {
			difficultyString = "_normal";
		} else if (inputString == "hard") {
			difficultyString = "_hard";
		}
	}

	/// <summary>
	/// Overwrites the whole file with the node's text.
	/// </summary>
	public void updateJsonFile(string directory, JSONNode jsonNode) {
		Debug.Log ("saved to the following directory: " + directory);
		System.IO.File.WriteAllText (directory, jsonNode.ToString ());
	}

	private void checkFile() {
		// The skin file is seeded and saved only when it has no characterSkin object;
		// getUnlockedSkin then rebuilds the lists from the file.
		if(characterSkinNode ["characterSkin"] == null) {
			Debug.Log ("checkFile() -  modifyCharacterSkinData");
			modifyCharacterSkinData (true, "ignore", "1");
			Debug.Log ("checkFile() -  updateJsonFile");
			updateJsonFile (characterSkinDirectory, characterSkinNode);
		}

		getUnlockedSkin ();
	}

	/// <summary>
	/// With createEmpty, replaces characterSkin with an empty object and recurses once to add Pong
	/// as unlocked, ignoring skinID and unlocked. Otherwise an existing skin takes the new value
	/// and joins selectedCharacterList, and a new skin is added and joins availableSkinList.
	/// </summary>
	public void modifyCharacterSkinData(bool createEmpty, string skinID, string unlocked) {
		if(createEmpty) {
				JSONClass subClass = new JSONClass();
				characterSkinNode ["characterSkin"] = subClass;
			modifyCharacterSkinData(false, "Pong", "1");
		} else {
			if(characterSkinNode ["characterSkin"] [skinID] != null) {
				characterSkinNode ["characterSkin"] [skinID] = unlocked;
				if(!selectedCharacterList.Contains (skinID)) {
					selectedCharacterList.Add (skinID);
				}
 			} else {
				characterSkinNode ["characterSkin"].Add(skinID, new JSONData(unlocked));
				if(!availableSkinList.Contains (skinID)) {
					availableSkinList.Add (skinID);
				}
			}

		}
	}


	/// <summary>
	/// This function is to get all the skins listed in the CharacterSkin.json
	/// 
	/// if the skin is unlocked, automatcially put in the selectedCharacterList
	/// </summary>
	/// <returns>The listed skins.</returns>
	public List <string> getUnlockedSkin() {
		// Every skin in the file goes to availableSkinList whatever its value; those marked 1 also
		// join selectedCharacterList, which is not cleared here, so earlier entries stay. The
		// returned list is the field itself.
		availableSkinList.Clear ();
		unavailableSkinList.Clear ();
		foreach (string skinNames in characterSkinNode["characterSkin"].Keys){
			if (characterSkinNode ["characterSkin"] [skinNames].Value == "1") {
				availableSkinList.Add (skinNames);
				if (!selectedCharacterList.Contains (skinNames)) {
					selectedCharacterList.Add (skinNames);
				}
			} else {
				availableSkinList.Add (skinNames);
			}
		}
		updateUnavailableSkinList ();
		return availableSkinList;
	}

	/// <summary>
	/// Collects characterSelection objects with no entry in the skin file; it relies on
	/// getUnlockedSkin having cleared the list first.
	/// </summary>
	private void updateUnavailableSkinList() {
		foreach (GameObject character in characterSelection) {
			if(!availableSkinList.Contains (character.name)) {
				unavailableSkinList.Add (character.name);
			}
		}
	}
	/// <summary>
	/// Modifies the skin data.
	/// </summary>
	/// <returns><c>true</c>, if skin data was enabled, in the cse disabled <c>false</c>.</returns>
	/// <param name="skinName">Skin name.</param>
	/// <param name="skinInUse">Skin in use.</param>
	public bool modifySkinData(string skinName, int skinInUse) {
		// An unlocked skin is turned off only when skinInUse is more than 1, so with skinInUse 1
		// it stays on and true is returned; a locked skin is turned on and selected. The file is
		// saved in every case.
		bool value;
		if (characterSkinNode ["characterSkin"] [skinName].Value == "1") {
			Debug.Log ("skin in use = " + skinInUse);
			if (skinInUse > 1) {
				Debug.Log ("disabled " + skinName);
				characterSkinNode ["characterSkin"] [skinName].Value = "0";
				Debug.Log (">>>>>>>>>>>>>>>>>>>>modifySkinData");
				selectedCharacterList.Remove (skinName);
				value = false;

			} else {
				value = true;
			}

		} else {
			Debug.Log ("enabled " + skinName);
			characterSkinNode ["characterSkin"] [skinName].Value = "1";
			Debug.Log ("selectedCharacterList - " + skinName);
			selectedCharacterList.Add (skinName);
			value = true;
		}
		updateJsonFile (characterSkinDirectory, characterSkinNode);
		return value;
	}

	public void applylastPlayedLevel(int targetLevel) {
		PlayerPrefs.SetInt("LastPlayedLevel", targetLevel);
	}

	public void enableButtons() {
			Debug.Log ("jsonProgression: Scene " + Application.loadedLevelName + " is loaded");

	// Each entry in the levels array of jsonNode lights the button named Level N inside this
	// container.
	GameObject levelButtons = GameObject.Find ("91_level_BU");

			if (jsonNode != null) {
				Debug.Log (jsonNode.ToString ());
			} else {
				Debug.Log("file is null");
				return;
			}
			for (int i = 0; i < jsonNode ["levels"].Count; i++) {
				int levelNo = jsonNode ["levels"] [i] ["level"].AsInt;
				Debug.Log (jsonNode ["levels"] [i].ToString ());
				if (levelButtons.transform.Find ("Level " + levelNo) != null) {
					GameObject level = levelButtons.transform.Find ("Level " + levelNo).gameObject;
						level.transform.Find ("91_level BU_ON").gameObject.SetActive (true);
						// levelText is moved under the ON child so it shows along with it.
						level.transform.Find ("levelText").SetParent (level.transform.Find ("91_level BU_ON"));

						int starValue = jsonNode ["levels"] [i] ["starAwards"].AsInt;
						// Star children are indexed from 0, so starAwards 3 activates child 2 of
						// 91_star and 0 stars activates none.
						if (starValue != 0) {
							level.transform.Find ("91_star").GetChild (starValue - 1).gameObject.SetActive (true);
						}
					
				}
			}
	}

	public void updateJsonProgress(bool onMapScene, int level, bool reloadCurrentLevel) {
		// On the map this stores the chosen level and starts the animated load; elsewhere progress
		// is saved only when all objectives are complete, raising the stored stars and high score
		// of the matching levels entry only when the new values are higher.
		if (onMapScene) {
			applylastPlayedLevel (level);
			loadScreenScript.loadSceneAnime ("Level");
		} else {
			Debug.Log ("not on map scene");
			GameObject gameManager = GameObject.Find ("GameManager");
			if (gameManager.GetComponent <objective> ().hasCompletedAllObjectives ()) {
				for (int i = 0; i < playerScoreNode["levels"].Count;i++) {
					if (level == playerScoreNode["levels"] [i] ["level"].AsInt) {
						Debug.Log ("save level " + level);
						if (gameManager.GetComponent <objective> ().starAwarded > playerScoreNode["levels"] [i] ["starAwards"].AsInt) {
							playerScoreNode["levels"] [i] ["starAwards"].AsInt = gameManager.GetComponent <objective> ().starAwarded;
						}
						if (gameManager.GetComponent <basicSettings> ().totalScore > playerScoreNode["levels"] [i] ["hiScore"].AsInt) {
							playerScoreNode["levels"] [i] ["hiScore"].AsFloat = gameManager.GetComponent <basicSettings> ().totalScore;
						}
						updateJsonFile (playerScoreDirectory, playerScoreNode);
					}
				}
			}
		}
	}

	public void nextLevel() {
		// No upper bound is checked, so the next number is stored even if no level data exists for
		// it.
		int nextLevel = PlayerPrefs.GetInt ("LastPlayedLevel") + 1;

		applylastPlayedLevel(nextLevel);

			Application.LoadLevel ("03_Level");

	}

	public void previousLevel() {
		int previousLevel = PlayerPrefs.GetInt ("LastPlayedLevel") - 1;
		// Level 1 has no previous level: from 1 the result is 0 and nothing happens.
		if (previousLevel > 0) {
			applylastPlayedLevel (previousLevel);
			Application.LoadLevel ("03_Level");
		}
	}

	public void loadLevel(int targetLevel) {
		applylastPlayedLevel (targetLevel);
		Application.LoadLevel ("03_Level");
	}

	/// <summary>
	/// Deletes both save files; characterSkinNode and playerScoreNode in memory keep their
	/// contents.
	/// </summary>
	public void removeLocalFiles() {
		if (File.Exists (playerScoreDirectory)) {
			File.Delete (playerScoreDirectory);
		}
		if (File.Exists (characterSkinDirectory)) {
			File.Delete (characterSkinDirectory);
		}
	}
}
