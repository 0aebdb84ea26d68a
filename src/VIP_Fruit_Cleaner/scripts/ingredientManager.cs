/*
 * Tracks the ingredient objects on the level, counts destroyed ones by name for achievements, and
 * reveals the ingredients one by one when play begins. applyProperties has to run first, since it
 * supplies the script manager and settings that later calls use and finds the "Ingredients"
 * parent. Objects enter and leave the tracked list through adjustIngredientList.
 * ingredientHeightList then sorts them from top to bottom and starts one reveal coroutine for
 * each, and only the last of these starts the game and turns on movement and rotation scripts.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class ingredientManager : MonoBehaviour {

	[UnityEngine.Header("Level Ingredient Objects")]
	public GameObject ingredientParent;
	public bool triggerStart;
	public int ingredientsDestroyed;
	private ScriptManager scriptManagerScript;
	private basicSettings basicSettingsComponent;
	public Tutorial_Logic tutorialLogicComponent;
	[UnityEngine.Header("Ingredient Properties")]
	private string parentName = "Ingredients";
	public float spawnTime = 1.5f;
	public List<GameObject> onSceneIngredients = new List<GameObject>();
	/// <summary>
	/// Count of destroyed ingredients per object name; it only ever grows and is reported by
	/// updateIngredientsAchievement.
	/// </summary>
	public Dictionary<string, int> destroyedDict = new Dictionary<string, int>();
	public bool isTrigger;



	void Start () {

	}

	/// <summary>
	/// The first time a name is seen it is stored with 1, and each repeat adds 1 to its count.
	/// </summary>
	public void addToDestroyedDict(string ingredientName){
		Debug.Log("adding ingredient " + ingredientName);
		List<string> keys = new List<string>(destroyedDict.Keys);
		if (keys.Contains(ingredientName)){
			Debug.Log("add to exisiting key");
			destroyedDict[ingredientName]++;
		}
		else{
			Debug.Log("create new key");
			destroyedDict.Add(ingredientName, 1);
		}
	}

	/// <summary>
	/// Sends each name's count and then the sum under "ingredients"; e.g. apple 2 and pear 1 send
	/// apple 2, pear 1, then ingredients 3. It relies on applyProperties having set
	/// scriptManagerScript.
	/// </summary>
	public void updateIngredientsAchievement(){
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>> destroyedDict.count = "+ destroyedDict);
		int ingredientsDestroyed = 0;
		foreach (KeyValuePair<string, int> entry in destroyedDict)
		{
			scriptManagerScript.jsonAchievementComponent.updateAchievementList(entry.Key, entry.Value);
			ingredientsDestroyed = ingredientsDestroyed + entry.Value ;
		}
		scriptManagerScript.jsonAchievementComponent.updateAchievementList("ingredients", ingredientsDestroyed);
	}

	/// <summary>
	/// A flag set to true elsewhere stays true for at most one frame before it is cleared here.
	/// </summary>
	void Update () {
		if(triggerStart){
			triggerStart = false;
		}
		if (isTrigger){
			isTrigger = false;
		}
	}

	public void applyProperties(ScriptManager scriptManager, basicSettings basicSettingsScript){
		scriptManagerScript = scriptManager;
		basicSettingsComponent = basicSettingsScript;
		// If no object named "Ingredients" exists, ingredientParent keeps whatever the inspector
		// assigned, and ingredientHeightList returns early when that is null.
		if (GameObject.Find(parentName) != null) {
			ingredientParent = GameObject.Find(parentName);
			objProperties[] propertiesComponent = ingredientParent.GetComponentsInChildren<objProperties> ();
		}
	}

	public void adjustIngredientList(bool addIngredient, GameObject ingredient){
		if (addIngredient) {
			onSceneIngredients.Add(ingredient);
		} else {
			onSceneIngredients.Remove(ingredient);
		}
	}

	/// <summary>
	/// Ingredients are ordered by height, highest first, and counter gives each a delay multiplier
	/// from 1 to n, so higher ones appear sooner. With an empty list, one coroutine with a null
	/// ingredient still runs the start-of-game step.
	/// </summary>
	public void ingredientHeightList(bool isTutorial){
		if (ingredientParent == null) {
			return;
		}
		if (onSceneIngredients.Count > 0){
			List<GameObject> sortedList = new List<GameObject>();
			int counter = 0;
			foreach (GameObject ingred in onSceneIngredients.OrderByDescending(ingred => ingred.transform.position.y)) {
				counter ++;
				sortedList.Add(ingred);
				if (counter == onSceneIngredients.Count) {
					StartCoroutine(unhideIngredient(ingred, counter, true, isTutorial));
				} else {
					StartCoroutine(unhideIngredient(ingred, counter, false, isTutorial));
				}
}
			// The tracked list now holds the top-to-bottom order, which is the order
			// getIngredientSprite searches in.
			onSceneIngredients = sortedList;

		} else {
			StartCoroutine(unhideIngredient(null, 0, true, isTutorial));
		}

	}
	IEnumerator unhideIngredient(GameObject ingredient , int delayMultiplier, bool lastIngredientOnList, bool isTutorial){
		if (ingredient != null) {
			// Delays are spread evenly over spawnTime; with 1.5 seconds and 3 ingredients, the
			// reveals begin at 0.5, 1.0 and 1.5 seconds.
			float spawnDelay = (spawnTime / onSceneIngredients.Count);
			yield return new WaitForSeconds (spawnDelay * delayMultiplier);
			scriptManagerScript.sfxControllerScript.playSound ("IngredientsAppear",false);

			// The object may be destroyed during a wait, and Unity's equality check then reports
			// it as null, so each wait is followed by a check that ends the coroutine.
			if (ingredient == null) {
				yield break;
			}
			ingredient.GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 255);
			ingredient.GetComponent<objProperties> ().triggerRippleAnimation ("colorlessRipple");

			yield return new WaitForSeconds (0.2f);
			if (ingredient == null) {
				yield break;
			}

			ingredient.GetComponent<objProperties> ().triggerRippleAnimation ("ripple");

			yield return new WaitForSeconds (0.5f);
			if (ingredient == null) {
				yield break;
			}
			if (ingredient.GetComponent<Animator> () != null) {
				ingredient.GetComponent<Animator> ().enabled = false;
			}
		}
		// This step sits after the last ingredient's own waits and is skipped if that coroutine
		// ends early. GetComponentsInChildren also returns the parent itself, so scripts on the
		// parent are enabled too.
		if (lastIngredientOnList) {
			basicSettingsComponent.gameHasStarted();
			Transform[] ingredientParentChildren = ingredientParent.GetComponentsInChildren<Transform>();
			foreach (Transform ingred in ingredientParentChildren) {
				if (ingred.GetComponent<basicMovement> () != null) {
					ingred.GetComponent<basicMovement> ().enabled = true;
				}
				if (ingred.GetComponent<basicRotation> () != null) {
					ingred.GetComponent<basicRotation> ().enabled = true;
				}
			}
			//enable weapons here
			if (isTutorial) {
				// In the tutorial, the fire ball becomes available only once every ingredient has
				// appeared, and the cannon's maxedBall is set to 3.
				tutorialLogicComponent.enableFireBall ();
				tutorialLogicComponent.cannonShootComponent.maxedBall = 3;
			}
		}
	}

	/// <summary>
	/// Returns the first tracked object whose name matches exactly, or null if none does.
	/// </summary>
	public GameObject getIngredientSprite(string SpriteName){
		for (int i = 0; i < onSceneIngredients.Count; i++) {
			if (onSceneIngredients[i].name == SpriteName) {
				Debug.Log(onSceneIngredients[i].name + " is equal to "+ SpriteName);
				return onSceneIngredients[i];
			} else {
				Debug.Log(onSceneIngredients[i].name + " is NOT equal to "+ SpriteName);
			}
		}
		return null;
	}
}
