/*
 * Exposes a public currentStatus field chosen from the five gameStatuses phases.
 */
using UnityEngine;

public class gameStatus : MonoBehaviour {

	public gameStatuses currentStatus;

	// Use this for initialization
	void Start () {
	
	}

	public enum gameStatuses{
		preGame,
		inProgress,
		bonusStage,
		won,
		lost,
	}
	
}
