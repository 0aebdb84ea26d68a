/*
 * Chooses one dish for a collector from a pool of dish prefabs and tracks how much of each
 * ingredient is still needed. Awake caches the GameManager's basicSettings and objective,
 * sceneInfo and the collectorManager on the collectors object; Start copies availableDishes into
 * dishList, the pool that randomiseDish shrinks. A chosen dish fills the ingredient and sprite
 * dictionaries, comapareIngredients counts destroyed objects against them, and checkCompletion
 * reports when every count has reached zero, with collectorManager's bubble refreshed along the
 * way.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class recipe : MonoBehaviour
{
	public List <GameObject> availableDishes = new List<GameObject> ();
	public List <GameObject> dishList = new List<GameObject> ();

	public GameObject theDish;

	public Dictionary <string, int> ingredients = new Dictionary<string,int> ();
	public Dictionary <string, Sprite> ingredNameConverter = new Dictionary<string,Sprite> ();

	public int bonusBall;
	public int bonusScore;
	public bool chosenOne;

	private basicSettings basicSettingsScript;
	private objective objectiveScript;
	private sceneInfo sceneInfoScript;
	private collectorManager collectorManagerScript;

	public GameObject dishNameTextObj;

	private string debugText;
	private int dishChangedCount;

	private GameObject recipeTextObj;
	private Text recipeText;
	public bool targetDestoryed;

	void Awake() {
		GameObject gameManagerObj = GameObject.Find ("GameManager");
		basicSettingsScript = gameManagerObj.GetComponent <basicSettings> ();
		objectiveScript = gameManagerObj.GetComponent <objective> ();
		GameObject sceneInfoObj = GameObject.Find ("sceneInfo");
		sceneInfoScript = sceneInfoObj.GetComponent<sceneInfo> ();

		GameObject collectorManageObj = GameObject.Find ("collectors");
		collectorManagerScript = collectorManageObj.GetComponent <collectorManager> ();
	}

	void Start () 
	{
		// dishList is a working copy so rejected dishes can be removed without changing
		// availableDishes.
		foreach (GameObject obj in availableDishes) {
			dishList.Add (obj);
		}
	}

	/// <summary>
	/// Returns the previous theDish unchanged when no dish in the pool can be completed.
	/// </summary>
	public GameObject getDish() {
		randomiseDish ();
		return theDish;
	}

	/// <summary>
	/// Accepts a random dish only if the scene holds enough of every ingredient; a failing dish is
	/// removed and the method recurses, so each retry has one fewer candidate until one passes or
	/// the pool is empty. Random.Range with ints excludes the upper bound, keeping the index inside
	/// the list.
	/// </summary>
	public void randomiseDish() {
		
		if (dishList.Count > 0) {

			int dishIndex = Random.Range (0, dishList.Count);

			// A null entry is logged but stays in the pool, so no dish is chosen on this call.
			if (dishList [dishIndex] != null) {
				dishProperties dishPropertiesScript = dishList [dishIndex].GetComponent <dishProperties> ();
				int ingredientIndex = 0;
				int invalidCount = 0;
				// quantity is indexed in step with ingredients, so both lists must share order and
				// length.
				foreach (GameObject obj in dishPropertiesScript.ingredients) {
					objProperties objPropertiesScript = obj.GetComponent <objProperties> ();

					if (!sceneInfoScript.compareRecipeWithSceneObj (objPropertiesScript.objectName, dishPropertiesScript.quantity [ingredientIndex])) {
						invalidCount++;
					}
					ingredientIndex++;
				}

				if (invalidCount > 0) {
					Debug.Log ("[[[[[ NOT ENOUGH INGREDIENTS TO COMPLETE RECIPE ]]]]] - invalidCount = " + invalidCount);
					dishList.Remove (dishList [dishIndex]);
					randomiseDish ();
				} else {
					theDish = dishList [dishIndex];	
					addIngredientToList ();
					ingredientDebugText (false);
					collectorManagerScript.fillBubble (true);
					bonusBall =dishPropertiesScript.bonusBall;
				}
			} else {
				Debug.Log ("ERROR (recipe): selected dish doesn't exist");
			}
		} else {
			// An empty pool clears the collector manager's selection.
			ingredientDebugText (true);
			collectorManagerScript.selectedCollector = null;
		}
	}

	/// <summary>
	/// Checks the dish of the collector currently selected by collectorManager, not necessarily
	/// this component's own dish; if the scene can no longer supply it, another collector is picked
	/// at random.
	/// </summary>
	public void compareAgainstScene() {
		int ingredientIndex = 0;
		int invalidCount = 0;

		dishProperties dishPropertiesScript = collectorManagerScript.selectedCollector.GetComponent <recipe> ().theDish.GetComponent <dishProperties>();
		foreach (GameObject obj in dishPropertiesScript.ingredients) {
			objProperties objPropertiesScript = obj.GetComponent <objProperties> ();

			if (!sceneInfoScript.compareRecipeWithSceneObj (objPropertiesScript.objectName, dishPropertiesScript.quantity [ingredientIndex])) {
				invalidCount++;
			}
			ingredientIndex++;
		}

		if (invalidCount > 0) {
			Debug.Log ("recipe: randomise collector");
			ingredientDebugText (true);
			collectorManagerScript.randomSelectCollector ();
			collectorManagerScript.fillBubble	(false);
			Debug.Log ("recipe: not enough scene ingredient to complete the recipe");
		} else {
			Debug.Log ("recipe: enough scene ingredient to complete the recipe");
			
		}
	}

	/// <summary>
	/// Keys are ingredient object names, so a dish listing the same ingredient twice makes
	/// Dictionary.Add throw.
	/// </summary>
	private void addIngredientToList() {
		ingredients.Clear ();
		ingredNameConverter.Clear ();
		dishProperties dishPropertiesScript = theDish.GetComponent <dishProperties> ();
		for (int ingredientIndex = 0; ingredientIndex < dishPropertiesScript.ingredients.Count; ingredientIndex++) {
			ingredients.Add (dishPropertiesScript.ingredients [ingredientIndex].GetComponent<objProperties> ().objectName, dishPropertiesScript.quantity [ingredientIndex]);
			ingredNameConverter.Add (dishPropertiesScript.ingredients [ingredientIndex].GetComponent <objProperties>().objectName, dishPropertiesScript.ingredients[ingredientIndex].GetComponent <SpriteRenderer>().sprite);
		}

		collectorManagerScript.fillBubble (true);
	}

	/// <summary>
	/// Subtracts the destroyed count from a matching ingredient and floors it at zero, e.g. 3
	/// needed and 5 destroyed leaves 0; unmatched names change nothing, but the bubble is still
	/// refreshed.
	/// </summary>
	public void comapareIngredients(KeyValuePair<string,int> destroyedObj) {
		if (ingredients.ContainsKey (destroyedObj.Key)) {
			targetDestoryed = true;
			ingredients [destroyedObj.Key] -= destroyedObj.Value;
			if (ingredients [destroyedObj.Key] <= 0) {
				ingredients [destroyedObj.Key] = 0;
			}
		}

		collectorManagerScript.fillBubble (true);
		
	}

	/// <summary>
	/// Sums the remaining counts; a total of 0, which also holds for an empty dictionary, means
	/// complete and resets the bubble icons.
	/// </summary>
	public bool checkCompletion() {
		bool completed = false;
		int ingredientsLeft = 0;
		foreach (KeyValuePair<string,int> KV in ingredients) {
			
			ingredientsLeft += KV.Value;
		}
		if (ingredientsLeft == 0) {
			completed = true;
			collectorManagerScript.resetBubbleIcons ();
		} else {
			completed = false;
		}

		return completed;
	}

	public void ingredientDebugText(bool setNull) {
	}
}
