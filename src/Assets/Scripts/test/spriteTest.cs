/*
 * Clicking this object's collider swaps the object named background and this object between the
 * first two sprites of their lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class spriteTest : MonoBehaviour {

	public List<Sprite> tableSprite = new List<Sprite>();
	public List<Sprite> backgroundSprite = new List<Sprite>();
	ScriptManager scriptManagerScript;
	basicSettings basicSettingsScript;
	void Awake(){
    GameObject gm = GameObject.Find ("GameManager");
    scriptManagerScript = gm.GetComponent<ScriptManager> ();
    basicSettingsScript = gm.GetComponent<basicSettings> ();
	}
	void Start () {

		
	}

	void OnMouseDown() {
		Debug.Log(this.gameObject.name + " touched!");
		GameObject obj = GameObject.Find("background");
		SpriteRenderer bgSprite = obj.GetComponent<SpriteRenderer>();
		// Any sprite other than entry 0 switches to entry 0, so an unlisted sprite goes to the
		// first entry; each list needs two entries.
		if(bgSprite.sprite == backgroundSprite[0])
			bgSprite.sprite = backgroundSprite[1];
		else
			bgSprite.sprite = backgroundSprite[0];
		SpriteRenderer tableNewSprite = this.GetComponent<SpriteRenderer>();
		if(tableNewSprite.sprite == tableSprite[0])
			tableNewSprite.sprite = tableSprite[1];
		else
			tableNewSprite.sprite = tableSprite[0];
    }
}
