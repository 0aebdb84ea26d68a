using UnityEngine;

public class fadeOut : MonoBehaviour {

	SpriteRenderer spriteRendererComponent;
	
	// Use this for initialization
	void Awake () {
		// Cached in Awake; a SpriteRenderer on this object is required, or Start throws.
		spriteRendererComponent = GetComponent<SpriteRenderer>();
	}

	void Start () {
		Debug.Log("alpha color = " + spriteRendererComponent.color);
	}
	
	// Update is called once per frame
	void Update () {
		if(spriteRendererComponent.color.a > 0){

		}
	}
}
