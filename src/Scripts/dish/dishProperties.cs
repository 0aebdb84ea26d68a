/*
 * Holds a dish's name, its ingredient objects, a list of quantities and a bonusBall integer.
 */
using UnityEngine;
using System.Collections.Generic;

public class dishProperties : MonoBehaviour {

	public string dishName;
	public List<GameObject> ingredients = new List<GameObject>();
	public List<int> quantity = new List<int>();
	
	public int bonusBall;
}
