/*
 * Destroys any GameObject that collides in 2D with this one, logging each hit.
 */
using UnityEngine;

public class destroyedImmediately : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	private void OnCollisionEnter2D(Collision2D other) {
		Debug.Log("collision detected");
		Destroy(other.gameObject);
	}
}
