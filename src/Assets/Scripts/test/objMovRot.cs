/*
 * Sets beginRotation once, on the first frame that basicSettings on GameManager reports
 * gameStarted; without GameManager at Start it never sets.
 */
using UnityEngine;


public class objMovRot : MonoBehaviour {
	public bool rotateRight;
	public int rotateSpeed;
	bool beginRotation = false;
	basicSettings basicSettingsScript;
	// Use this for initialization
	void Start () {
		if(GameObject.Find("GameManager")!=null){
		GameObject gm = GameObject.Find("GameManager");
		basicSettingsScript = gm.GetComponent<basicSettings>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(basicSettingsScript != null && basicSettingsScript.gameStarted && !beginRotation){
			beginRotation = true;

		}

	}
}
