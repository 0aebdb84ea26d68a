/*
 * Seven seconds after Start, activates every grandchild of this object; children and deeper
 * descendants keep their active state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class testCountDown : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine (delayTriggerChild (7));
	}
	
	IEnumerator delayTriggerChild(float waitTime){
		yield return new WaitForSeconds (waitTime);
		foreach (Transform child in transform) {
			foreach (Transform ChildOfChild in child.transform) {
				ChildOfChild.gameObject.SetActive(true);
			}
		}

	}

}
