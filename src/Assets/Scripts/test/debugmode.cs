using UnityEngine;

public class debugMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Called only on a camera's object before it renders. Wireframe is never switched back off
	/// here.
	/// </summary>
	void OnPreRender() {
		GL.wireframe = true;
	}

}
