using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component with no behavior beyond being attached.
/// </summary>
public class tempTextShadow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}
