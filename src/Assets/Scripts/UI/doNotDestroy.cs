using UnityEngine;

// Keeps its object across scene loads.
public class doNotDestroy : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
