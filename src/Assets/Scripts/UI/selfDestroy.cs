using UnityEngine;

public class selfDestroy : MonoBehaviour {

	public bool triggerDestroy;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame, so raising the flag removes the object within a frame.
		if(triggerDestroy)
		Destroy(gameObject);
	}

	void destroySelf(){
		Destroy(gameObject);
	}
}
