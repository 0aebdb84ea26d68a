/*
 * Keeps one persistent instance that classifies the device in Awake. It records the runtime
 * platform, then labels the model from the screen height or from the main camera aspect rounded to
 * two decimals. For one screen height it also scales the main menu camera's orthographic size.
 * Start only logs the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceCheck : MonoBehaviour
{

    public enum platforms { ios, android};
    public platforms platform;
    public string modelNumber;

    public static DeviceCheck deviceCheck = null;

    public static bool isLowEndDevice = false;

    public string[] versionArray;


	float framePerSec;

    float cameraAspect;

    public float iPhoneXCameraSize = 1.23f;
    public float iPadAirCameraSize = 11.9f;

    public Text testTextBox;
    public float testVersion;
    

    void Awake(){

        // The first instance is stored in the static deviceCheck. Any later copy is destroyed at
        // once and returns, so the detection below runs once per app run.
        if(deviceCheck){
            DestroyImmediate(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        deviceCheck = this;

        Debug.Log("this platform = " + Application.platform);

        if (Application.platform == RuntimePlatform.IPhonePlayer){

	   		Application.targetFrameRate = 60;

            platform = platforms.ios;

            getDeviceModel("ios");

        }else if(Application.platform == RuntimePlatform.Android){

            platform = platforms.android;

        }

        // Rounding to two decimals lets the exact comparisons below match, e.g. an aspect of
        // 0.5625 becomes 0.56.
        cameraAspect = (float)System.Math.Round(Camera.main.aspect, 2);

        Debug.Log ("camera Aspect = " + cameraAspect);

        Debug.Log ("Screen.height = " + Screen.height);


        // this is a really bad way to detect iphone X BUT it works
        if (Screen.height == 2436){

            modelNumber = "iPhone X";

            // The camera is scaled only if this scene is the one loaded when Awake runs.
            if (Application.loadedLevelName == "01_MainMenu"){
                Camera.main.orthographicSize *= iPhoneXCameraSize;
            }

            platform = platforms.ios;
        }else if (cameraAspect == 0.75f || cameraAspect == 1.33f){

            modelNumber = "iPad";

            platform = platforms.ios;

        }


        // These labels are set only on Android and replace any label chosen above.
        if (Application.platform == RuntimePlatform.Android){

            if (cameraAspect == 0.56f){

                modelNumber = "androidPhone";

                platform = platforms.android;

            }else if(cameraAspect == 0.6f){
                
                modelNumber = "GT-I9060";

                platform = platforms.android;
            }else if(cameraAspect == 0.62f){

                modelNumber = "androidTablet";

                platform = platforms.android;

            }

        }
          


    }

    void Start(){
        Debug.Log("Platform = " + platform);
        Debug.Log("Model = " + modelNumber);
    }

    void getDeviceModel (string targetPlatform){

    }

}
