/*
 * Derives orthographic view sizes from Camera.main; applyProperties must run before cameraWidth or
 * cameraHeight, since mainCamera stays null until then.
 */
using UnityEngine;

public class cameraProperties : MonoBehaviour
{
    private Camera mainCamera;

    private void Start()
    {

    }

    // Update is called once per frame
    private void Update () {
		
	}

    public void applyProperties()
    {
        mainCamera = Camera.main;
    }

    public float cameraWidth()
    {
        float height = 2 * mainCamera.orthographicSize;
        return height * mainCamera.aspect;
    }

    public float cameraHeight()
    {
        return 2f * mainCamera.GetComponent<Camera>().orthographicSize; 
    }

    public float cameraOrthographicSize(float camHeight)
    {
        return (camHeight / 2);
    }

    public float decimalDifferences(float previousValue, float currentValue)
    {
        // Relative change, e.g. 4 to 5 gives 0.25; a previousValue of 0 yields infinity or NaN.
        return ((currentValue - previousValue) / previousValue);
    }
}
