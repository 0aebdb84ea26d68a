using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds only fields; Start and Update do no work.
/// </summary>
public class iconSpawner : MonoBehaviour {

	public string aString;

	public List<string> destroyedObjName;
	public List<int> destroyedObjQuantity;

	Dictionary<string,int> objDictionary;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
