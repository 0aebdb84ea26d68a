/*
 * Half a second after Start, spins the object and shrinks its uniform scale each frame until it
 * reaches zero, then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scaleDownRotate : MonoBehaviour {

public bool clockwise;
float direction;
public bool triggerAnimation = false;
float objScale;
public float rotateSpeed = 10f;
	// Use this for initialization
	void Start () {
		objScale =this.transform.localScale.x;
		// Scaled by 100, so an Inspector value of 10 turns 1000 degrees per second.
		rotateSpeed*=100;
		if(clockwise)
			direction = 1;
		else
			direction = -1;
		StartCoroutine(delayAnimation(.5f));
	}
	
	// Update is called once per frame
	void Update () {
		if(triggerAnimation){
		// Shrink is per frame, not per second: from scale 1 it takes 29 frames.
		objScale-=.035f;
		if(objScale<=0)
			{
				Destroy(gameObject);
			}
		transform.Rotate(0, 0, direction * rotateSpeed * Time.deltaTime);
		transform.localScale = new Vector3(objScale, objScale, objScale);
		}
	}

		IEnumerator delayAnimation(float waitTime){
			yield return new WaitForSeconds(waitTime);
			triggerAnimation = true;
		}


}
