/*
 * Tracks the tutorial's stage: each write to state stores the value and logs it, and entering
 * GameStarted also switches on topPanelAnimator. Ticking triggerTest in the Inspector triggers
 * that GameStarted transition from Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tutorial_GameManager : MonoBehaviour {
    public enum GameStates {None,PreGame, GameStarted,SwipeToAim,TapToShoot,DestoryIngredients,GameEnd}
	public GameStates gameState;
	public static bool tutorial_PlayerInput = false;
	public bool triggerTest;
	// Use this for initialization
	void Start () {
		
	}

	public GameStates state{
		set { 
			Debug.Log("set");
				gameState = value;
			switch(gameState){
				case GameStates.None:break;
				case GameStates.PreGame : Debug.Log("PreGame");
                break;
				case GameStates.GameStarted:Debug.Log("Game has started");
				// topPanelAnimator must be assigned before GameStarted is set.
				topPanelAnimator.enabled = true;
				break;
				case GameStates.SwipeToAim:Debug.Log("SwipeToAim");
				break;
				case GameStates.TapToShoot:Debug.Log("TapToShoot");
				break;
				case GameStates.GameEnd:Debug.Log("GameEnd");
				break;
				
				}
		}

		get{ 
			return gameState; 
		}
	}
	// Update is called once per frame
	void Update () {
		if(triggerTest){
			// Cleared first, so one tick causes exactly one transition.
			triggerTest = false;
			state = Tutorial_GameManager.GameStates.GameStarted;

		}
		
	}

	public Animator topPanelAnimator;
}
