/*
 * Loads a level's JSON description from Resources into the scene's objective, settings and theme,
 * and writes the current objective state back to a level file under Assets/Resources/LevelData.
 * triggerStart is the entry point: on the map scene it only caches the jsonProgression component,
 * while on the level and tutorial scenes it first caches the GameManager's basicSettings, the
 * objective and ScriptManager on this object, and the container objects. Outside the map it then
 * calls jsonLoad and reparents tagged objects under those containers. Apart from the tutorial
 * case, jsonLoad and jsonSave pick their file from the PlayerPrefs key LastPlayedLevel plus a
 * difficulty suffix, so that key must be set before either runs. getData reads a level's targets
 * without touching the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;
using UnityEngine.UI;

public class JsonLoader : MonoBehaviour
{
	public string notes;
	/// <summary>
	/// Holds the level root parsed by jsonLoad, or the node most recently written by jsonSave.
	/// </summary>
	public JSONNode jsonNode; 

	private JSONArray backgroundAssetArray;
	private JSONArray jsonObjectiveArray;
	private JSONArray jsonPowerUpArray;
	private JSONArray jsonCollectorArray;
	private JSONArray jsonCollectorObjArray;

	private JSONArray jsonCollector;
	private JSONArray jsonObjArray;
	private JSONArray jsonPlatformArray;
	private JSONArray jsonObstacleArray;

	private GameObject gameManagerObj;
	private string objPathString;

	private GameObject ingredientsParent;
	private GameObject obstaclesParent;
	private GameObject collectorsParent;
	private GameObject powerUpsParent;

	private basicSettings basicSettingsScript;
	private objective objectiveScript;
	private ScriptManager scriptManagerScript;
	public Text saveText;
	public Text loadText;

	private jsonProgression playerProgressionScript;
	private SpriteRenderer objSprite;
	private ingredientManager ingredientManagerComponent;
	private int lastPlayedLevel;
	private string path;

	/// <summary>
	/// Nothing is set up here; the references below are filled by triggerStart, which must run
	/// before jsonSave or jsonLoad is used.
	/// </summary>
	void Start ()
	{

	}

	public void triggerStart() {
		// The map branch returns before objPathString and jsonLoad, so on the map only
		// playerProgressionScript is set.
		if (Application.loadedLevelName == "02_Map") {
			Debug.Log ("jsonLoader_start");

			GameObject playerProgressionObj = GameObject.Find ("playerProgression");
			playerProgressionScript = playerProgressionObj.GetComponent <jsonProgression> ();
			Debug.Log ("jsonLoader_end");
			return;
		}

		if (Application.loadedLevelName == "03_Level" || Application.loadedLevelName == "00_Tutorial") {

			if (Application.loadedLevelName == "00_Tutorial") {
				// Forcing LastPlayedLevel to 0 makes jsonSave and later reads of the key point at
				// the tutorial's level number.
				PlayerPrefs.SetInt("LastPlayedLevel", 0 );
			}

			GameObject playerProgressionObj = GameObject.Find ("playerProgression");
			playerProgressionScript = playerProgressionObj.GetComponent <jsonProgression> ();

			gameManagerObj = GameObject.Find ("GameManager");
			basicSettingsScript = gameManagerObj.GetComponent <basicSettings> ();
			objectiveScript = GetComponent <objective>();
			scriptManagerScript = GetComponent <ScriptManager>();
			obstaclesParent = GameObject.Find ("obstacles");
			collectorsParent = GameObject.Find ("collectors");
			powerUpsParent = GameObject.Find ("powerUps");

			ingredientManagerComponent = GameObject.Find ("ingredientManager").GetComponent <ingredientManager>();
		}

		// Prefix for target prefabs; jsonLoad appends each target's name, so a target named egg
		// loads Prefabs/50_GameObj/egg.
		objPathString = "Prefabs/50_GameObj/";

		jsonLoad ();

		// Reparenting runs after jsonLoad so objects spawned by the theme and level prefabs can be
		// found by tag; the ingredients and platforms calls have no effect in findAndAssignByTag.
		findAndAssignByTag ("ingredients");
		findAndAssignByTag ("platforms");
		findAndAssignByTag ("obstacles");
		findAndAssignByTag ("collectors");
		findAndAssignByTag ("powerUps");
		Debug.Log ("current level = " + basicSettingsScript.currentLevel);
	}

	public void jsonSave() {
		Debug.Log ("<<<Saved level " + PlayerPrefs.GetInt ("LastPlayedLevel") + " data>>>" );

		string difficultyString = string.Empty;

		// Difficulty becomes a file suffix: easy adds nothing, normal adds _normal and any other
		// value adds _hard, so level 4 on hard is written to Level_4_hard.json.
		if (basicSettingsScript.difficulty == basicSettings.difficulties.easy) {
			
		} else if (basicSettingsScript.difficulty == basicSettings.difficulties.normal) {
			difficultyString = "_normal";

		} else {
			difficultyString = "_hard";

		}

		string currentPath = "Assets/Resources/LevelData/Level_" + PlayerPrefs.GetInt ("LastPlayedLevel") + difficultyString+".json";
		PlayerPrefs.SetString ("LastPlayedLevelDifficulty", basicSettingsScript.difficulty.ToString());

		if (File.Exists (currentPath)) {
			// The node is parsed from the Resources asset named Level_ plus
			// playerProgressionScript.lastPlayedLevel, without the difficulty suffix, then
			// extended and written to currentPath.
			JSONNode jsonNode = JSONNode.Parse (Resources.Load("LevelData/Level_" + playerProgressionScript.lastPlayedLevel).ToString ());

			GameObject themeObject = GameObject.FindWithTag ("theme");
			if (themeObject != null) {
				// Strips the (Clone) suffix Unity adds to instantiated objects, renaming the scene
				// object too, so the stored name matches the prefab under Prefabs/01_Theme that
				// jsonLoad instantiates.
				if (themeObject.name.Contains ("(Clone)")) {
					themeObject.name = themeObject.name.Replace("(Clone)",string.Empty);
				}
				jsonNode.Add ("theme", new JSONData (themeObject.name));
			} else {
				// With no object tagged theme an empty name is stored, which jsonLoad treats as no
				// theme.
				jsonNode.Add ("theme", new JSONData (string.Empty));
			}
			Debug.Log (jsonNode);

			jsonNode.Add("shotsRemain", new JSONData(basicSettingsScript.shotsRemain));
			Debug.Log (jsonNode);

			jsonObjectiveArray = null;
			jsonObjectiveArray = new JSONArray ();

			JSONArray objectiveArray = new JSONArray ();

			jsonNode.Add("winByClearingObj", new JSONData (objectiveScript.winByClearingObj));
			jsonNode.Add("winByHiddenObj", new JSONData (objectiveScript.winByHiddenObj));
			jsonNode.Add("winByCollectObj", new JSONData (objectiveScript.winByCollectObj));
			jsonNode.Add("targetScore", new JSONData (objectiveScript.scoreRequired));
			jsonNode.Add("hiddenObjRequired", new JSONData (objectiveScript.hiddenObjRequired));

			// targetIndex walks targetRemain in step with targetName, so the two must be parallel;
			// only non-null targets with something left are saved, e.g. remains of 2, 0 and 1 give
			// two entries.
			int targetIndex = 0;
			foreach(GameObject obj in objectiveScript.targetName) {
				if (obj != null && objectiveScript.targetRemain [targetIndex] > 0) {
					JSONClass subObj = new JSONClass ();
					subObj.Add ("name", new JSONData (obj.GetComponent<objProperties> ().objectID));
					subObj.Add ("remain", new JSONData (objectiveScript.targetRemain [targetIndex]));
					objectiveArray.Add (subObj);
					Debug.Log (subObj);
				}
				targetIndex++;
			}
			// Assigning replaces any targets array that came from the source asset.
			jsonNode ["targets"] = objectiveArray;

			this.jsonNode = jsonNode;
			Debug.Log (this.jsonNode);
			System.IO.File.WriteAllText (currentPath, this.jsonNode.ToString ());
		}
		else {
			Debug.Log ("creating new file: Level_" + playerProgressionScript.lastPlayedLevel);
			// An empty file makes File.Exists true, so the recursive call takes the branch above
			// and fills it.
			System.IO.File.WriteAllText (currentPath, string.Empty);
			jsonSave ();
		}
	}
		
	public void jsonLoad() {
		Debug.Log ("jsonLoader");
		PlayerPrefs.SetString ("LastPlayedLevelDifficulty", basicSettingsScript.difficulty.ToString());
		GameObject collidableObj = GameObject.Find ("collidableObj");
		string difficultyString = string.Empty;

		if (basicSettingsScript.difficulty == basicSettings.difficulties.easy) {

		} else if (basicSettingsScript.difficulty == basicSettings.difficulties.normal) {
			difficultyString = "_normal";

		} else {
			difficultyString = "_hard";

		}
		// Outside the level scene, a player who has not completed the tutorial gets level 0;
		// otherwise the number comes from LastPlayedLevel.
		if (Application.loadedLevelName != "03_Level" && PlayerPrefs.GetInt ("CompletedTutorial") == 0) {
			path = "Assets/Resources/LevelData/Level_0.json";
			lastPlayedLevel = 0;
		} else {
			path = "Assets/Resources/LevelData/Level_" + playerProgressionScript.lastPlayedLevel+".json";
			lastPlayedLevel = PlayerPrefs.GetInt ("LastPlayedLevel");
		}
			Debug.Log ("<<<Loading Level " + lastPlayedLevel + ">>>");

			// Each load logs a Progression event with the level number through GAHelper.
			GAHelper.GAHelperInstance.logEvent("Progression", "first time", lastPlayedLevel.ToString(), 0);

		// A missing asset for this level and difficulty stops the load before any theme,
		// background or objective is set, e.g. no Level_7_normal leaves the scene as it is.
		if (Resources.Load ("LevelData/Level_" + lastPlayedLevel + difficultyString) == null) {
			Debug.Log ("Level " + playerProgressionScript.lastPlayedLevel + " doesn't exist");
			return;
		}
		if (Application.loadedLevelName == "00_Tutorial") {
			// The tutorial always reads the unsuffixed Level_0 asset, whatever the difficulty.
			jsonNode = JSONNode.Parse (Resources.Load ("LevelData/Level_0").ToString ());
		} else {
		jsonNode = JSONNode.Parse (Resources.Load ("LevelData/Level_" + lastPlayedLevel + difficultyString).ToString ());
		}

		if (jsonNode == null) {
			Debug.Log ("Unable to find Level_" + lastPlayedLevel);
			return;
		}
		string themeName = (string)jsonNode ["theme"];
		// An empty or missing theme skips instantiation.
		if (!string.IsNullOrEmpty (themeName)) {
			GameObject themeObject = (GameObject)Instantiate (Resources.Load ("Prefabs/01_Theme/" + themeName));
			themeObject.transform.position = new Vector2 (0, 0);
		}

		// A new background container is made on every call; the level prefab named like the data
		// file, e.g. level_3_normal, becomes its child at the origin.
		GameObject background = new GameObject ("background");
		if (Resources.Load ("Prefabs/02_Level/level_" + lastPlayedLevel.ToString () + difficultyString) != null) {
			GameObject level_background = (GameObject)Instantiate (Resources.Load ("Prefabs/02_Level/level_" + (lastPlayedLevel.ToString() + difficultyString)), new Vector2 (0,0), Quaternion.identity);
			level_background.transform.parent = background.transform;
		} else {
			Debug.Log ("JsonLoader: Failed to find prefab on Resources folder");
		}

		int shotsRemain =  jsonNode["shotsRemain"].AsInt;
		basicSettingsScript.shotsRemain = shotsRemain;

		// Flags are read as strings, and only the exact text true sets one; any other value gives
		// false.
		string byClear = (string)jsonNode["winByClearingObj"];
		string byHidden = (string)jsonNode["winByHiddenObj"];
		string byCollect = (string)jsonNode["winByCollectObj"];
		// Each target writes into objectiveScript's arrays by index, so they need at least as many
		// slots as the file has targets; slots past the last target keep their earlier values.
		for (int i = 0; i < jsonNode["targets"].Count; i++) {
			string targetObj = (string)jsonNode["targets"][i]["name"];
			int destoryRemain = jsonNode["targets"][i]["remain"].AsInt;
			objectiveScript.targetName[i] = Resources.Load<GameObject>(objPathString+targetObj);
			objectiveScript.targetRemain [i] = destoryRemain;
		}
			
		int targetScore = jsonNode ["targetScore"].AsInt;
		int hidObjectScore = jsonNode ["hiddenObjRequired"].AsInt;

		if (byClear == "true") {
			objectiveScript.winByClearingObj = true;
		} else {
			objectiveScript.winByClearingObj = false;	
		}
		if (byHidden == "true") {
			objectiveScript.winByHiddenObj = true;
		} else {
			objectiveScript.winByHiddenObj = false;	
		}
		if (byCollect == "true") {
			objectiveScript.winByCollectObj = true;
		} else {
			objectiveScript.winByCollectObj = false;	
		}
		objectiveScript.scoreRequired = targetScore;
		objectiveScript.hiddenObjRequired = hidObjectScore;
	
	}

	/// <summary>
	/// Moves every object carrying the singular tag into the matching container; collectors move
	/// their parent rather than themselves, so each tagged collector must sit under a parent.
	/// Arguments with no case, such as ingredients, do nothing.
	/// </summary>
	void findAndAssignByTag(string tagName) {
		switch (tagName) {
		case("platforms"):
			break;
		case("obstacles"):
			GameObject[] obstacle = GameObject.FindGameObjectsWithTag ("obstacle");
			foreach (GameObject assignParent in obstacle) {
				assignParent.transform.parent = obstaclesParent.transform;
			}
			break;
		case("collectors"):
			GameObject[] collector = GameObject.FindGameObjectsWithTag ("collector");
			foreach (GameObject assignParent in collector) {
				assignParent.transform.parent.parent = collectorsParent.transform;
			}
			break;
		case("powerUps"):
			GameObject[] powerUp = GameObject.FindGameObjectsWithTag ("powerUp");
			foreach (GameObject assignParent in powerUp) {
				assignParent.transform.parent = powerUpsParent.transform;
			}
			break;
		}
	}

	/// <summary>
	/// Builds a half-scale placeholder at the given position: a sphere under objs, a cylinder under
	/// platform, a cube under background or collectors. For any other type the empty object made
	/// first is the one named and placed.
	/// </summary>
	void showMissingObject(string objectType, string objectName, Vector2 objectPosition) {
		GameObject missingObject = new GameObject ();
		switch (objectType) {
		case "obj":
			missingObject = GameObject.CreatePrimitive (PrimitiveType.Sphere);
			missingObject.transform.parent = GameObject.Find ("objs").transform;
			break;
		case "levelAssets":
			missingObject = GameObject.CreatePrimitive (PrimitiveType.Cube);
			missingObject.transform.parent = GameObject.Find ("background").transform;
			break;
		case "platform":
			missingObject = GameObject.CreatePrimitive (PrimitiveType.Cylinder);
			missingObject.transform.parent = GameObject.Find ("platform").transform;
			break;
		case "collector":
			missingObject = GameObject.CreatePrimitive (PrimitiveType.Cube);
			missingObject.transform.parent = GameObject.Find ("collectors").transform;
			break;
		default:
			Debug.Log ("json missing object do nothing!");
			break;
		

		}
		missingObject.name = "Missing Object: " + objectName;
		missingObject.transform.position = new Vector2 (objectPosition.x, objectPosition.y);
		missingObject.transform.localScale = new Vector3 (0.5f, 0.5f, 1);

	}
	
	/// <summary>
	/// Returns currentString with removeString removed, but an empty string when removeString does
	/// not occur, e.g. (Pot(Clone), (Clone)) gives Pot and (Pot, (Clone)) gives empty.
	/// </summary>
	private string newName(string currentString, string removeString) {
		string newString = string.Empty;
		if (currentString.Contains (removeString)) {
			newString = currentString.Replace (removeString, string.Empty);
		}
		return newString;
	}

	/// <summary>
	/// Reads a level's unsuffixed Level_N asset and, for objType objective, maps each target name
	/// to its remaining count; any other objType returns an empty dictionary. Dictionary.Add throws
	/// if two targets share a name.
	/// </summary>
	public Dictionary<string,int> getData(string objType,int targetLevel ) {
		TextAsset json = Resources.Load ("LevelData/Level_" + targetLevel) as TextAsset;
		JSONNode jsonNode = JSONNode.Parse (json.text);

		Dictionary<string,int> resultDictionary  = new Dictionary<string, int>();

		switch (objType) {
		case "objective":
			for (int i = 0; i < jsonNode ["targets"].Count; i++) {
				string targetObj = (string)jsonNode ["targets"] [i] ["name"];
				int destoryRemain = jsonNode ["targets"] [i] ["remain"].AsInt;
				resultDictionary.Add (targetObj, destoryRemain);
			}
			break;
		
		}

		return resultDictionary;
	}

}
