/*
 * On start, gives this object's Text the font and colour set in the inspector, leaving its text
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class textShadow : MonoBehaviour {

	public Font customFont;
	public Color customColor;

	void Start () {

		float yPosition = transform.position.y;
		Text newGuidText = GetComponent<Text>();
		newGuidText.text = transform.GetComponent<Text>().text;
		newGuidText.font = customFont;
		newGuidText.color = customColor;
	}

	void Update () {
	
	}
}
