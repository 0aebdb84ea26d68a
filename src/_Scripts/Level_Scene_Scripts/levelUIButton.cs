/*
 * Flashes heartImage's alpha while buttonEffect is "flashingHeart" and restores full alpha once
 * the effect changes.
 */
using UnityEngine;
using UnityEngine.UI;

// A level popup button; buttonEffect "flashingHeart" makes its heart flash.
public class levelUIButton : MonoBehaviour {

	public string buttonEffect;

	public Image heartImage;
	public float flashRateInSec = 0.5f;
	public float minAlpha = 0.2f;

	private float timer;
	private bool isFlashing;

	void Update () {
		if (buttonEffect == "flashingHeart") {
			isFlashing = true;
			timer += Time.deltaTime;
			// 1 -> minAlpha -> 1 over two flash periods
			float wave = (Mathf.Cos(timer * Mathf.Deg2Rad * 180f / flashRateInSec) + 1f) * 0.5f;
			// With flashRateInSec 0.5, alpha reaches minAlpha 0.2 at timer 0.5 and is back to 1 at
			// timer 1.0.
			setHeartAlpha(Mathf.Lerp(minAlpha, 1f, wave));
		} else if (isFlashing) {
			// Runs once after flashing stops, so the next flash starts again at full alpha.
			isFlashing = false;
			timer = 0f;
			setHeartAlpha(1f);
		}
	}

	private void setHeartAlpha (float alpha) {
		Color color = heartImage.color;
		heartImage.color = new Color(color.r, color.g, color.b, alpha);
	}
}
