/*
 * Spins the object endlessly around z in 120-degree steps, starting a new linear LeanTween
 * rotation each time the last one completes; a direction below zero turns it the other way.
 */
using UnityEngine;

public class basicRotation : MonoBehaviour {
    public int direction = 1;
    public float speed = 0.05f;
    public string notes = "rotate using position of the object";
    private Vector3 currentRot, targetRot;
    private bool animating;
    // Use this for initialization
    void Start () {
        animating = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (animating == false) {
            animating = true;
            currentRot = gameObject.transform.rotation.eulerAngles;
            targetRot = currentRot + new Vector3(0.0f,0.0f,120.0f);
            if (direction < 0) {
                targetRot = currentRot + new Vector3(0.0f, 0.0f, -120.0f);
            }
            // Each step lasts 1/speed seconds, so the default 0.05 gives 20 seconds per 120
            // degrees.
            LeanTween.rotate(gameObject, targetRot, 1.0f / speed).setEase(LeanTweenType.linear).setOnComplete(()=> {
                animating = false;
            });

        }
	}
}
