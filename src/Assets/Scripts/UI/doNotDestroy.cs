using UnityEngine;

// Keeps its object across scene loads (tempSave puts it on the "cachedObjs" parent it creates).
public class doNotDestroy : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
