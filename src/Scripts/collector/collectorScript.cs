/*
 * Acts as a collector that tracks the target objects it still needs and reacts to incoming balls.
 * Awake looks up the GameManager, collectors and balls objects. Start creates the celebration and
 * recipe effect objects and, if no score was set, fetches one from the ScoreManager. An "obj"
 * collision counts down the remaining amount for a matching name. A "ball" collision plays
 * animations, awards points, purges finished names, refreshes targetsCollected, asks the selected
 * recipe to recheck the scene and destroys the ball. targetNames and targetRemains are parallel
 * lists, paired by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class collectorScript : MonoBehaviour {
	
	// Use this for initialization
	
	void Awake () {
		gameManagerObj = GameObject.Find("GameManager");
		basicSettingsScript = gameManagerObj.GetComponent<basicSettings>();

		ScriptManagerScript = gameManagerObj.GetComponent<ScriptManager>();
		
		collectorObj = GameObject.Find("collectors");
		collectorManagerScript = collectorObj.GetComponent<collectorManager>();

		// This purges null or empty names left in the inspector before any collision happens, so
		// checkCompletion in Start sees only real targets.
		removeFromList();

		GameObject ballsObjs = GameObject.Find("balls");
		ballManagerScript = ballsObjs.GetComponent<ballManager>();
	}
	
	void Start () {
		collectorAnimeComponent = gameObject.GetComponent<collectorAnime>();
		sfxControllerScript = GameObject.Find("sfxController").GetComponent<sfxController>();

		objectiveScript = gameManagerObj.GetComponent<objective>();
		createCelePrefab();
		createRecipeEffectPrefabs();
		checkCompletion();
		scoreManagerComponent = ScriptManagerScript.ScoreManagerScript;
		
		// A score of 0 means "not set in the inspector". Only in that case is the value taken from
		// ScoreManager.getScore.
		if(score == 0){
			score = scoreManagerComponent.getScore(collectorName, 1);
		}
	}
	
	void Update () {
		// enableSound is a public one-shot flag. It is cleared before playing, so each time it is
		// set the sound plays once.
		if(enableSound){
			enableSound = false;
			triggerSound();
		}
	}
	
	void OnCollisionEnter2D (Collision2D other){
		switch (other.gameObject.tag) {
		case "obj":
			// Every entry whose name matches is decremented, so duplicate names in the list are
			// each counted down by the same collision.
			for(int i = 0; i < targetNames.Count; i++){
				if(other.gameObject.name == targetNames[i]){
					if(targetRemains[i] > 0){
						targetRemains[i] --;
					}
					// A finished entry is nulled rather than removed, so the indices stay valid
					// while the loop runs. For example, a remaining count of 2 hits 0 after two
					// collisions, and the name becomes null. Removal waits for the next ball
					// collision or Awake.
					if(targetRemains[i] == 0){
						targetNames[i] = null;
					}
				}
			}
			break;
		case "ball":
			ballComponent = other.gameObject.GetComponent<ballProperties>();
			//if the ball destroyed bricks
			if(ballComponent.destroyedObjDict.Count > 0 || ballComponent.isBonusBall){
				if(!collectorAnimeComponent.basicAnimationInPlay && !collectorAnimeComponent.fullAnimationInPlay){
					// The completed effect replays only when its spinEffect child is inactive. The
					// first time, its Animator is enabled; after that, toggling the object off and
					// on restarts it.
					if(!completedRecipePrefab.transform.Find("spinEffect").gameObject.activeSelf){
						if(!completedRecipePrefab.GetComponent<Animator>().enabled){
							completedRecipePrefab.GetComponent<Animator>().enabled = true;
						}
						else{
							completedRecipePrefab.SetActive(false);
							completedRecipePrefab.SetActive(true);
						}
					}
				}
				// The collector animation is triggered with both flags true whenever the ball
				// destroyed something or is a bonus ball, even when the effect replay above was
				// skipped.
				collectorAnimeComponent.triggerAnimation(true, true);
			}
			else{
				collectorAnimeComponent.triggerAnimation(false, false);
			}

			other.gameObject.GetComponent<ballProperties>().spawnParticles();
			other.gameObject.GetComponent<ballProperties>().beforeBallDestroyed();
			
			//bonus ball
			if(other.gameObject.GetComponent<ballProperties>().isBonusBall){
				// A bonus ball always awards a fixed 3000 points, shown in orange, and fires the
				// celebration. A regular ball awards this collector's score, shown in green.
				ScriptManagerScript.basicSettingsScript.UpdatePlayerScore(3000);
				ScriptManagerScript.ScoreManagerScript.sendToScene(new Vector2(transform.position.x,transform.position.y-0.2f),3000,"orange");
				triggerCeleAnimation();
			}
			//regualar ball
			else{
				ScriptManagerScript.basicSettingsScript.UpdatePlayerScore(score);
				ScriptManagerScript.ScoreManagerScript.sendToScene(new Vector2(transform.position.x,transform.position.y-0.2f),score,"green");
			}
			// Purging before checkCompletion makes targetsCollected true as soon as the last
			// counted-down name is gone.
			removeFromList();
			checkCompletion();
			
			// This local variable shadows the field of the same name and fetches the component
			// again from collectorObj.
			collectorManager collectorManagerScript = collectorObj.GetComponent<collectorManager>();
			if(collectorManagerScript.selectedCollector != null)
			{
				if(collectorManagerScript.selectedCollector.GetComponent<recipe>() != null)
				{
					//Inform the recipe box about the new obj in the scene
					if(collectorManagerScript.selectedCollector.GetComponent<recipe>().theDish != null){
						collectorManagerScript.selectedCollector.GetComponent<recipe>().compareAgainstScene();
						}
				}
			}

			//Destroy the BALL
			ScriptManagerScript.ballManagerScript.destroyBall(other.gameObject, false);
			break;
		}
	}
	
	void checkCompletion(){
		if(targetNames.Count > 0){
			targetsCollected = false;
		}
		else{
			targetsCollected = true;
		}
	}

	/// <summary>
	/// Earlier null or empty entries are already gone, so Remove deletes index i itself.
	/// Decrementing i rechecks the element that shifted into that slot. For example, ["a", null,
	/// null, "b"] becomes ["a", "b"], and targetRemains loses the same positions.
	/// </summary>
	void removeFromList(){
		for(int i = 0; i < targetNames.Count; i++){
			if(string.IsNullOrEmpty(targetNames[i])){
				targetNames.Remove(targetNames[i]);
				targetRemains.RemoveAt(i);

				--i;
			}
		}
	}

	public void createCelePrefab(){
		// The celebration effect is placed at this collector's x and a fixed y of -11.
		celePrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Animations/celeEffect/53_celeEffectObj"),new Vector2(transform.position.x, -11f), Quaternion.identity);
	}

	void createRecipeEffectPrefabs(){
		Transform effectSpawnPointTrans = transform.Find("effectSpawnPoint");

		// The cooking effect sits one unit above the effectSpawnPoint child, and the completed
		// effect sits on it. Resetting each name drops the clone suffix that Instantiate adds.
		cookingRecipePrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Animations/recipe/cookingEffect/"+ cookingRecipeName),new Vector2(effectSpawnPointTrans.position.x, effectSpawnPointTrans.position.y + 1), Quaternion.identity);
		cookingRecipePrefab.name = cookingRecipeName;

		completedRecipePrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Animations/recipe/completedEffect/"+ completedRecipeName),effectSpawnPointTrans.position, Quaternion.identity);
		completedRecipePrefab.name = completedRecipeName;
	}

	void triggerRecipeAnimation(bool recipeCompleted){
		if(!recipeCompleted){
			// The cooking effect starts or restarts only while neither spinEffect nor lightGrow of
			// the completed effect is active.
			if(!completedRecipePrefab.transform.Find("spinEffect").gameObject.activeSelf && !completedRecipePrefab.transform.Find("lightGrow").gameObject.activeSelf){
				if(!cookingRecipePrefab.GetComponent<Animator>().enabled){
					cookingRecipePrefab.GetComponent<Animator>().enabled = true;
				}
				else{
					cookingRecipePrefab.SetActive(false);
					cookingRecipePrefab.SetActive(true);
				}
			}
		}
		else if (recipeCompleted){
			// When the recipe is complete, a cooking effect that was ever started is hidden before
			// the completed effect plays.
			if(cookingRecipePrefab.GetComponent<Animator>().enabled){
				cookingRecipePrefab.SetActive(false);
			}
			
			if(!completedRecipePrefab.transform.Find("spinEffect").gameObject.activeSelf && !completedRecipePrefab.transform.Find("lightGrow").gameObject.activeSelf){
				if(!completedRecipePrefab.GetComponent<Animator>().enabled){
					completedRecipePrefab.GetComponent<Animator>().enabled = true;
				}
				else{
					completedRecipePrefab.SetActive(false);
					completedRecipePrefab.SetActive(true);
				}
			}
		}
	}

	void triggerHaptic(){
		// Vibration happens only when the stored "Vibration" value is exactly 1. GetInt returns 0
		// for a missing key, so devices without the setting don't vibrate.
		if(PlayerPrefs.GetInt("Vibration") ==1)
		{
			Handheld.Vibrate();
		}
	}

	void triggerCeleAnimation(){
		Animator celeAnimator = celePrefab.GetComponent<Animator>();

		// The first call enables the Animator. Later calls restart the effect only while the
		// Goal-FX-fireworks child is inactive, so a running firework isn't cut short. Each
		// accepted call also plays the sound, passes the first clip's length to animeInPlay and
		// vibrates.
		if(!celeAnimator.enabled){	
			ScriptManagerScript.sfxControllerScript.playSound("FireWork_Short", false);

			StartCoroutine(collectorManagerScript.animeInPlay(celeAnimator.runtimeAnimatorController.animationClips[0].length));
			
			celeAnimator.enabled = true;
			triggerHaptic();
		}
		else{
			if(!celePrefab.transform.Find("Goal-FX-fireworks").gameObject.activeSelf){
				ScriptManagerScript.sfxControllerScript.playSound("FireWork_Short", false);
				StartCoroutine(collectorManagerScript.animeInPlay(celeAnimator.runtimeAnimatorController.animationClips[0].length));
				celePrefab.SetActive(false);
				celePrefab.SetActive(true);
				triggerHaptic();
			}
		}
	}

	public void triggerSound(){
		// The noSounds value has no case and falls to the default branch, which only logs.
		switch(cookingSound){
			case cookingSounds.pan:
				sfxControllerScript.playSound("CookPan", false);
				break;
			case cookingSounds.shake:
				sfxControllerScript.playSound("CookShake", false);
				break;
			case cookingSounds.sizzle:
				sfxControllerScript.playSound("CookSizzle", false);
				break;
			case cookingSounds.stove:
				sfxControllerScript.playSound("CookStove", false);
				break;
			default:
				Debug.Log("platformProperties_triggerSound: " + gameObject.name + " has no sounds");
				break;
		}
	}

	public enum cookingSounds{
		noSounds,
		pan,
		shake,
		sizzle,
		stove,
	}
	
	public string collectorName;
	public GameObject selectedDishObj;
	
	public float score;
	public List<string> targetNames = new List<string>();

	public List<int> targetRemains = new List<int>();

	public string cookingRecipeName = "cookingRecipe";
	public string completedRecipeName = "recipeEffect";

	public int collectorLoopTime = 4;
	public List<GameObject> childList = new List<GameObject>();
	public int childLoopTime = 10;

	public bool enableSound;
	public cookingSounds cookingSound;
	
	objective objectiveScript;
	
	/// <summary>
	/// Set by checkCompletion: true only when targetNames is empty.
	/// </summary>
	public bool targetsCollected;
	
	public basicSettings basicSettingsScript;
	public ScriptManager ScriptManagerScript;
	collectorAnime collectorAnimeComponent;
	public ballManager ballManagerScript;
	public GameObject collectorObj;
	public collectorManager collectorManagerScript;
	GameObject cookingRecipePrefab;
	GameObject completedRecipePrefab;
	GameObject celePrefab;
	public Animation collectorAnimation;
	GameObject gameManagerObj;
	public sfxController sfxControllerScript;

	ScoreManager scoreManagerComponent;

	ballProperties ballComponent;
}
