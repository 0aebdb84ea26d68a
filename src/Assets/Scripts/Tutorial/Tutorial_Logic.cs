using System.Collections;
using UnityEngine;

// Runs the 00_Tutorial steps: swipe to aim, tap to shoot, cook with the tomato, then the map.
public class Tutorial_Logic : MonoBehaviour {

	[UnityEngine.Header("Instruction Objects")]
	public GameObject swipeToAimObj;
	public GameObject tapToShootObj;
	public GameObject tryCookWithTomatoObj;
	public GameObject completedObj;

	[UnityEngine.Header("Settings")]
	public float swipeDistance = 3f;			// sideways drag (world units) that completes the swipe step
	public float delayBeforeMap = 2f;			// how long the completed message shows before the map loads

	public cannonShoot cannonShootComponent;

	private DeviceCheck deviceCheckComponent;
	private popupMenu popupMenuComponent;
	private cannonMovement cannonMovementComponent;
	private cannonManager cannonManagerComponent;
	private ScriptManager scriptManagerComponent;

	private enum tutorialSteps { none, swipeToAim, tapToShoot, waitForEgg, tryCookWithTomato, completed }
	private tutorialSteps currentStep = tutorialSteps.none;

	void Awake () {
		showInstruction(null);
	}

	public void startManually (DeviceCheck deviceCheck, popupMenu popupMenuScript, cannonMovement cannonMovementScript, cannonShoot cannonShootScript) {
		deviceCheckComponent = deviceCheck;
		popupMenuComponent = popupMenuScript;
		cannonMovementComponent = cannonMovementScript;
		cannonShootComponent = cannonShootScript;
		cannonManagerComponent = cannonMovementScript.GetComponent<cannonManager>();
		scriptManagerComponent = cannonManagerComponent.scriptManagerScript;

		scriptManagerComponent.ingredientManagerScript.tutorialLogicComponent = this;
		scriptManagerComponent.gameStatusScript.currentStatus = gameStatus.gameStatuses.inProgress;

		// one egg at a time until the cannon is handed over
		cannonShootComponent.maxedBall = 1;
		cannonMovementComponent.enableTutorialMode(this, swipeDistance);
		cannonShootComponent.enableTutorialMode(this);

		Debug.Log("Tutorial: swipe to aim");
		currentStep = tutorialSteps.swipeToAim;
		showInstruction(swipeToAimObj);

		// load the first egg; the cannon unlocks once it has dropped in
		cannonManagerComponent.checkSpawnBallCondition(false);
	}

	public void compeltedSwipeToAimObjective () {
		if (currentStep != tutorialSteps.swipeToAim) {
			return;
		}
		Debug.Log("Tutorial: tap to shoot");
		currentStep = tutorialSteps.tapToShoot;
		showInstruction(tapToShootObj);
	}

	public void completedTabToShootObjective () {
		if (currentStep != tutorialSteps.tapToShoot) {
			return;
		}
		Debug.Log("Tutorial: egg fired");
		currentStep = tutorialSteps.waitForEgg;
		showInstruction(null);
	}

	// called each time an egg is removed; acts once, after the first shot
	public void enableTryCookWithTomatoObjective () {
		if (currentStep != tutorialSteps.waitForEgg) {
			return;
		}
		Debug.Log("Tutorial: try cook with tomato");
		currentStep = tutorialSteps.tryCookWithTomato;
		showInstruction(tryCookWithTomatoObj);

		// hold the cannon while the ingredients appear
		cannonMovementComponent.lockPlayerInput = true;
		cannonManagerComponent.triggerAimer(false);

		slideTopPanelDown();
		scriptManagerComponent.ingredientManagerScript.ingredientHeightList(true);
	}

	// ingredientManager: the ingredients have all appeared
	public void enableFireBall () {
		Debug.Log("Tutorial: cannon enabled");
		cannonManagerComponent.enableFiringNRotation();
	}

	public void completedTryCookWithTomatoObjective () {
		if (currentStep != tutorialSteps.waitForEgg && currentStep != tutorialSteps.tryCookWithTomato) {
			return;
		}
		Debug.Log("Tutorial: completed");
		currentStep = tutorialSteps.completed;
		showInstruction(completedObj);

		cannonMovementComponent.lockPlayerInput = true;
		cannonManagerComponent.triggerAimer(false);

		PlayerPrefs.SetInt("CompletedTutorial", 1);
		StartCoroutine(loadMapScene(delayBeforeMap));
	}

	private IEnumerator loadMapScene (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		GameObject.Find("FadeSprite").GetComponent<loadScreen>().loadSceneAnime("Map");
	}

	// the top panel (targets) slides down as the ingredients appear
	private void slideTopPanelDown () {
		Animator topPanelAnimator = popupMenuComponent.woodenPanel.GetComponent<Animator>();
		if (deviceCheckComponent.modelNumber == "iPhone X") {
			topPanelAnimator.Play("iPhoneXTopPanelSlideDown");
		} else {
			topPanelAnimator.Play("TopPanelSlideDown");
		}
	}

	// show one instruction object, hide the others
	private void showInstruction (GameObject instructionObj) {
		GameObject[] allInstructions = { swipeToAimObj, tapToShootObj, tryCookWithTomatoObj, completedObj };
		foreach (GameObject obj in allInstructions) {
			if (obj != null) {
				obj.SetActive(obj == instructionObj);
			}
		}
	}
}
