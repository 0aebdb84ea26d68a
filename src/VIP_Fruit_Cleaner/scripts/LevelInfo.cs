/*
 * Maps each level number from 1 to 32 to whether that level has objects that move or rotate, and
 * answers that question for a selected level while logging what it finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInfo : MonoBehaviour {
	public GameObject sceneObj;
	/// <summary>
	/// Keyed by level number; filled once in the constructor and only read afterwards.
	/// </summary>
	private Dictionary<int, bool> hasMovementOrRotation;

	public LevelInfo(){
		hasMovementOrRotation = new Dictionary<int, bool>{
			{1, false},
			{2, false},
			{3, false},
			{4, false},
			{5, false},
			{6, false},
			{7, false},
			{8, false},
			{9, false},
			{10, false},
			{11, true},
			{12, false},
			{13, false},
			{14, false},
			{15, false},
			{16, false},
			{17, false},
			{18, true},
			{19, true},
			{20, false},
			{21, false},
			{22, true},
			{23, true},
			{24, true},
			{25, true},
			{26, true},
			{27, true},
			{28, true},
			{29, true},
			{30, true},
			{31, false},
			{32, false}
		};
	}

	void Start () {
	
	}

	public bool levelHasMovOrRot(int levelSelected){
		bool result = false;
		// Every entry is scanned rather than looked up by key, and a level with no entry keeps
		// result false; e.g. 11 gives true, 12 gives false, 40 gives false.
		foreach (KeyValuePair<int, bool> entry in hasMovementOrRotation ){
			if( entry.Key == levelSelected){
				Debug.Log("level "+levelSelected+" selected");
				if (entry.Value){
					Debug.Log("this level has objects which are moveable or rotatable");
					result = true;
				}else{
					Debug.Log("this level doesn't have any moveable or rotatable objects");
				}
			}
		}
		return result;
	}
}
