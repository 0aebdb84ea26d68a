/*
 * Destroys its GameObject animationLength + delayDestory seconds after Start; 1.5 and 0.5 give a
 * 2-second lifetime.
 */
using UnityEngine;

public class selfDestroyCountDown : MonoBehaviour {
    public string notes;
	public float animationLength = 0;
	public float delayDestory = 0f;
	// Use this for initialization
	void Start () {
		float delaySeconds = (animationLength+delayDestory);
		Debug.Log("delaySeconds = " + delaySeconds);
		Destroy(gameObject,delaySeconds);
	}


}
