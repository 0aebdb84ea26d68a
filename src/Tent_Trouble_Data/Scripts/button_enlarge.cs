using UnityEngine;

// Makes a claim button gently pulse in scale while the component is enabled.
// mapSceneAchievementPopup.updateAchievement disables it on rows that cannot be claimed;
// when disabled the button goes back to its normal scale.
public class button_enlarge : MonoBehaviour {

    public float pulseAmount = 0.08f;   // grows up to 8% larger
    public float pulseSpeed = 4f;       // radians per second

    private Vector3 normalScale;
    private bool hasNormalScale;
    private float pulseTime;

    void OnEnable() {
        normalScale = transform.localScale;
        hasNormalScale = true;
        pulseTime = 0f;
    }

    void Update() {
        if (!hasNormalScale) {
            normalScale = transform.localScale;
            hasNormalScale = true;
        }
        pulseTime += Time.deltaTime;
        float scale = 1f + pulseAmount * (0.5f - 0.5f * Mathf.Cos(pulseTime * pulseSpeed));
        transform.localScale = normalScale * scale;
    }

    void OnDisable() {
        if (hasNormalScale) {
            transform.localScale = normalScale;
        }
    }
}
