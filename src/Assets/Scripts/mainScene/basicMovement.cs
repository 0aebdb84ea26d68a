/*
 * Loops the object through the local positions in movePath, tweening to each for moveDur seconds
 * with ease-in-out and calling updateMovePath again on completion to pick the next point; fewer
 * than two points means no movement.
 */
using UnityEngine;

public class basicMovement : MonoBehaviour{

    public Vector3[] movePath;
    private int currentMovedIndex = -1, targetMovedIndex = -1;

    public float moveDur = 3f;

	// Use this for initialization
	void Start () {
        updateMovePath();
    }


    public void updateMovePath()  {

        if (movePath.Length < 2)
            return;

        if (targetMovedIndex == -1) {
            currentMovedIndex = 0;
            targetMovedIndex = 1;

            LeanTween.moveLocal(gameObject, movePath[targetMovedIndex], moveDur).setEase(LeanTweenType.easeInOutSine).setOnComplete(updateMovePath);

        } else {

            currentMovedIndex = targetMovedIndex;
            targetMovedIndex++;

            // Wraps after the last point, e.g. with three points the targets run 1, 2, 0, 1 and so
            // on.
            if (targetMovedIndex >= movePath.Length)
                targetMovedIndex = 0;

            LeanTween.moveLocal(gameObject, movePath[targetMovedIndex], moveDur).setEase(LeanTweenType.easeInOutSine).setOnComplete(updateMovePath);
        }


       
    }
}
