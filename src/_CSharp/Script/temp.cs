using UnityEngine;

public class testing : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Debug.Log(transform.position);
        // Uses the world-space point of screen (100, 100) as the anchored position. Needs a
        // RectTransform.
        GetComponent<RectTransform>().anchoredPosition = Camera.main.ScreenToWorldPoint(new Vector2(100, 100));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
