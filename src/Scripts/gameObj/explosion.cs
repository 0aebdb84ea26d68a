/*
 * Makes an area-damage effect that persists across scene loads. triggerExplosion raises the
 * sprite's sorting order, moves it to the ignoreBall layer and snapshots the colliders within its
 * circle. After 0.6 s it damages the "obj" and "powerUp" colliders among them. When animationEnded
 * is set, the next Update returns the object to its Awake position and marks it inactive.
 */
using UnityEngine;
using System.Collections;

public class explosion : MonoBehaviour {

	public bool isActive;
	public int explosionDamage = 1;

	Vector2 startingPos;

	public bool animationEnded;

	void Awake () {
		startingPos = transform.position;
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(animationEnded){
			animationEnded = false;
			moveAwayFromCamera();
		}
	}

	public void triggerExplosion(){
		SpriteRenderer sRender = GetComponent<SpriteRenderer>();
		sRender.sortingOrder = 45;

		gameObject.layer = LayerMask.NameToLayer("ignoreBall");

		// The radius is the collider's raw value, without transform scale. Only colliders
		// overlapping at this moment are hit, not ones that arrive during the delay.
		Collider2D[] results = Physics2D.OverlapCircleAll(transform.position, GetComponent<CircleCollider2D>().radius);

		Debug.Log("collidedObjs = " + results.Length);
		
		StartCoroutine(hitObjects(0.6f, results));
	}

	IEnumerator hitObjects(float waitSec, Collider2D[] collidedObjs){
		
		yield return new WaitForSeconds(waitSec);

		foreach(Collider2D col in collidedObjs){
			// Colliders destroyed during the wait compare equal to null in Unity, so they are
			// skipped.
			if(col != null){
				// Trigger colliders on "obj" objects are skipped. Damage is delivered by calling
				// objProperties.OnTriggerEnter2D with this explosion's own collider.
				if(col.tag == "obj" && !col.isTrigger){
					objProperties anObjProperties = col.GetComponent<objProperties>();
					Debug.Log("[explosion] damaged " + col.name);

					anObjProperties.OnTriggerEnter2D(GetComponent<Collider2D>());
				}
				else if(col.tag == "powerUp"){
					Debug.Log("powerup = " + col.name);
					col.GetComponent<powerUpObj>().checkExplosion();
				}
			}
		}
	}

	void moveAwayFromCamera(){
		transform.position = startingPos;
		isActive = false;
	}
}
