using UnityEngine;
using UnityEngine.UI;

// A floating score text: floats up and fades out after sendToScene.
public class scoreText : MonoBehaviour {

	public float floatSpeed = 1f;			// world units per second
	public float floatDuration = 1f;		// as long as ScoreManager keeps the text out

	private Text textComponent;
	private Vector3 startPos;
	private float timer;
	private bool floating;

	void Awake () {
		textComponent = GetComponent<Text>();
	}

	public void sendToScene () {
		startPos = transform.position;
		timer = 0f;
		floating = true;
		setAlpha(1f);
	}

	void Update () {
		if (!floating) {
			return;
		}

		timer += Time.deltaTime;
		float progress = Mathf.Clamp01(timer / floatDuration);

		transform.position = startPos + Vector3.up * (floatSpeed * floatDuration * progress);
		setAlpha(1f - progress);

		if (progress >= 1f) {
			// faded out: stays hidden until the next sendToScene
			floating = false;
			enabled = false;
		}
	}

	private void setAlpha (float alpha) {
		Color color = textComponent.color;
		textComponent.color = new Color(color.r, color.g, color.b, alpha);
	}
}
