using UnityEngine;

// Makes a claim button pulse in scale while enabled.
public class button_enlarge : MonoBehaviour {

    public float pulseAmount = 0.08f;   // grows up to 8% larger
    public float pulseSpeed = 4f;       // radians per second

    private Vector3 normalScale;
    private float pulseTime;

    void OnEnable() {
        normalScale = transform.localScale;
        pulseTime = 0f;
    }

    void Update() {
        pulseTime += Time.deltaTime;
        float scale = 1f + pulseAmount * (0.5f - 0.5f * Mathf.Cos(pulseTime * pulseSpeed));
        transform.localScale = normalScale * scale;
    }

    void OnDisable() {
        transform.localScale = normalScale;
    }
}
