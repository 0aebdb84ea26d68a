/*
 * Spawns an effect with a random z rotation and a scale of zero, then grows it each physics step
 * toward a random target size. Once it reaches that size, a coroutine waits delayCountDown,
 * enables the Animator, waits delayDestroy and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class enlargeFadeout : MonoBehaviour {

	float randomEnlargeSize;
	float currentEnlargeSize;

	bool triggerEnlarge;

	Animator animatorScript;

	public float minimumEnlargeSize = 1f;
	public float maximumEnlargeSize = 1.5f;
	public float delayCountDown = 1f;
	public float delayDestroy = 1f;
	public float enlargeSpeed = 1f;

	void Awawke () {
	}
	
	void Start () {
		// The integer overload of Random.Range excludes its upper bound, so the angle is a whole
		// number from 0 to 360.
		float rand = Random.Range(0,361);

		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, rand);

		animatorScript = GetComponent<Animator>();
		
		randomEnlargeSize = Random.Range(minimumEnlargeSize, maximumEnlargeSize);

		transform.localScale = new Vector2(0,0);

		triggerEnlarge = true;
	}
	
	void Update () {
	
	}

	void FixedUpdate () {
		
		if(triggerEnlarge){
			// Growth stops only after the size passes the target, so the final scale can overshoot
			// by up to one step. For example, with a target of 1.2, a speed of 1 and a 0.02 s
			// fixed step, it takes about 60 steps.
			if(currentEnlargeSize < randomEnlargeSize){
				currentEnlargeSize += enlargeSpeed * Time.deltaTime;
				transform.localScale = new Vector2(currentEnlargeSize, currentEnlargeSize);
			}
			else{
				triggerEnlarge = false;

				StartCoroutine(countDownFadeOut(delayCountDown));
			}
		}
	}

	IEnumerator countDownFadeOut(float waitTime){
		yield return new WaitForSeconds(waitTime);

		animatorScript.enabled = true;
		yield return new WaitForSeconds(delayDestroy);
		Destroy(gameObject);
	}
}
