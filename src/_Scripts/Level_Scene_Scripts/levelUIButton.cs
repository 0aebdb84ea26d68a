using UnityEngine;
using UnityEngine.UI;

// A button of the level popups. popupMenu.delayedFailMsg sets buttonEffect = "flashingHeart" on the fail popup's
// retry button ("Bttn-yellow"), whose heart then flashes (fades out and in every flashRateInSec) to show that a
// retry costs a heart. Any other value leaves the heart steady.
public class levelUIButton : MonoBehaviour {

	public string buttonEffect;

	public Image heartImage;			// the heart on the button; the button's own Image if not set
	public float flashRateInSec = 0.5f;
	public float minAlpha = 0.2f;

	private float timer;
	private bool isFlashing;

	void Update () {
		if (heartImage == null) {
			heartImage = GetComponent<Image>();
			if (heartImage == null) {
				return;
			}
		}

		if (buttonEffect == "flashingHeart") {
			isFlashing = true;
			timer += Time.deltaTime;
			// 1 -> minAlpha -> 1 over two flash periods
			float wave = (Mathf.Cos(timer * Mathf.Deg2Rad * 180f / flashRateInSec) + 1f) * 0.5f;
			setHeartAlpha(Mathf.Lerp(minAlpha, 1f, wave));
		} else if (isFlashing) {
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
