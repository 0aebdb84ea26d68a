/*
 * Sorts the screen into an iPhone-like or iPad-like aspect ratio and adapts the current scene to
 * it. In the map scene it only records a device string. In the level scene it sets the camera's
 * orthographic size and, in the iPad case, lowers the top menu. Nothing happens until
 * applyProperties is called.
 */
using UnityEngine;

public class cameraAspect : MonoBehaviour
{
    public string device;
    float detectedRatio;

    private Camera cameraScript;
    public GameObject topMenuObj;

    float iPhoneWide = 1.78f;
    float iPhoneTall = 0.56f;
    float iPadWide = 1.33f;
    float iPadTall = 0.75f;


    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    //FIX TOP MENU POSITION -> Resolution: iPhone 4s vs iPad 3
    public void applyProperties()
    {

        Debug.Log("cameraAspect: applyProperties");

        cameraScript = GetComponent<Camera>();

        // Width over height is rounded to two places so it can equal the stored constants exactly;
        // e.g. 2048 x 1536 gives 1.3333, which rounds to 1.33 and matches iPadWide.
        detectedRatio = (float)Screen.width / (float)Screen.height;
        detectedRatio = (float)System.Math.Round(detectedRatio, 2);

        // Both scene methods compare these one-hundredth neighbours only against iPhoneWide.
        float minCamRatio = detectedRatio - 0.01f;
        float maxCamRatio = detectedRatio + 0.01f;

        // Any other scene name leaves the camera and the menu untouched.
        if (Application.loadedLevelName == "02_Map")
        {
            mapSceneStart(minCamRatio, maxCamRatio);
        }
        else if (Application.loadedLevelName == "03_Level")
        {
            levelSceneStart(minCamRatio, maxCamRatio);
        }
    }

    //Map Scene
    void mapSceneStart(float minRatio, float maxRatio)
    {
        Debug.Log("cameraAspect: mapSceneStart");

        // If no ratio matches, device keeps its previous value.
        if (detectedRatio == iPhoneTall || detectedRatio == iPhoneWide || minRatio == iPhoneWide || maxRatio == iPhoneWide)
        {
            Debug.Log("cameraAspect: iPhone");
            device = "iPhone";

        }
        else if (detectedRatio == iPadTall || detectedRatio == iPadWide)
        {
            Debug.Log("cameraAspect: iPad");
            device = "iPad";

        }
    }

    //Level Scene
    void levelSceneStart(float minRatio, float maxRatio)
    {
        Debug.Log("cameraAspect: levelSceneStart");

        //iPhone 5 Tall (9:16)
        if (detectedRatio == iPhoneTall || detectedRatio == iPhoneWide || minRatio == iPhoneWide || maxRatio == iPhoneWide)
        {
            Debug.Log("iPhone 5 Tall: (9:16)");
            cameraScript.orthographicSize = 11.04f;
        }

        //iPad Tall (3:4)
        else if (detectedRatio == iPadTall || detectedRatio == iPadWide)
        {
            Debug.Log("iPad Tall: (3:4)");
            cameraScript.orthographicSize = 10.2f;

            // The menu moves down only in this branch. Only y is shifted, by 0.76; the Vector2
            // sets z to 0. A ratio such as 1.5 (960 x 640) matches neither branch and falls to the
            // else case.
            float newYPos = topMenuObj.transform.position.y - 0.76f;
            topMenuObj.transform.position = new Vector2(topMenuObj.transform.localPosition.x, newYPos);
        }
        else
        {
            Debug.Log("Unable to identify device... (cameraAspect script)");
        }
    }
}
