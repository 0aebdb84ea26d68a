using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class testParticle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ParticleSystem obj = GetComponent<ParticleSystem>();
		// Looping systems never finish, so they are left alone.
		if(obj.loop){

		}else{
			Debug.Log("life time = " + obj.startLifetime);
			Debug.Log("duration = " + obj.duration);

			// Lifetime plus duration bounds the last particle's death, e.g. 2 + 5 = 7 seconds.
			var ParticleLife = obj.startLifetime + obj.duration;
			Debug.Log(ParticleLife);
			StartCoroutine(delayDebug(ParticleLife));
		}


	}
	
	// Update is called once per frame
	void Update () {
	
	}

		IEnumerator delayDebug(float waitTime){
			yield return new WaitForSeconds (waitTime);
			Destroy(gameObject);

		}

	// call delay destroy for one time particle effect to avoid clutter and save memory
}
