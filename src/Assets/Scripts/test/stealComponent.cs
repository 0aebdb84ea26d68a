/*
 * At Start, adds a default component of each type found on the Resources prefab
 * Prefabs/test/ball_1, except this Transform's type; field values are not copied.
 */
using System.Collections.Generic;
using UnityEngine;

public class stealComponent : MonoBehaviour {
	public List<string> testString = new List<string>();
	// Use this for initialization
	void Start () {
		GameObject obj = (GameObject) Resources.Load("Prefabs/test/ball_1");

		Component[] components = obj.GetComponents(typeof(Component));
		foreach (Component component in components)
		{
			if(component.GetType() != this.GetComponent<Transform>().GetType())
			this.gameObject.AddComponent(component.GetType());

		}

        
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
