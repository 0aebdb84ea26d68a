using UnityEngine;

public class testVisable : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log ("test");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnBecameInvisible() {
		Debug.Log ("Inv");
        // Disabling while off screen stops Update calls until re-enabled.
        enabled = false;
    }

    void OnBecameVisible() {
		Debug.Log ("Vis");
        enabled = true;
    }

}
