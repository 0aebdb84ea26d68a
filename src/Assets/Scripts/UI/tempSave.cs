/*
 * Keeps a single instance alive across scene loads, reachable through the static Instance, holding
 * player hearts, saved level and lists of effect objects. The first copy to wake survives loads
 * and creates a cachedObjs parent object; any later copy removes its own GameObject. Every copy
 * then looks up ScriptManager on the object named GameManager, so that object must exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class tempSave : MonoBehaviour {
	public int playerHearts;
	public static tempSave Instance;
	public int savedLevel;
	public bool developModeOn = true;

	//save resources
		/*save onetime resources for game*/
	public List<GameObject> chiliExplosions = new List<GameObject>();
	public List<GameObject> circularExplosions = new List<GameObject>();
	public List<GameObject> splashParticle = new List<GameObject>();
	public List<GameObject> obstacleCollideEffect = new List<GameObject>();
	GameObject cachedObjParent;
    ScriptManager scriptManagerScript;

    // Use this for initialization
    void Awake(){
		if (Instance) {
			DestroyImmediate (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;

			// generate a parent for cached obj
			cachedObjParent = new GameObject ("cachedObjs");
			cachedObjParent.AddComponent<doNotDestroy>();
			}
        GameObject gm = GameObject.Find("GameManager");
        scriptManagerScript = gm.GetComponent<ScriptManager>();


    }

    void Start () {

		}

	public void adjustHeart(){
			



		}

	public bool testObj(){
		return false;

	}
	
}
