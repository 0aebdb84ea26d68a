using UnityEngine;
using ALRATO.Handlers;

// Works out the map's lowest scroll position for this device.
// The map ("Map", scrolled by FSScrollController) moves between contentOverflowTopY (scrolled up to the
// last levels) and contentOverflowBottomY (the bottom of the map content). On "iPhone X" and "iPad"
// FSScrollController zooms the camera out by DeviceCheck.iPhoneXCameraSize and uses its
// iPhoneXMinHeight / iPadMinHeight as the bottom limit instead. mapMinY() gives that bottom limit, so
// mapUI.applyProperties never places the map lower than the scrolling allows.
public class mapSceneReScalePos : MonoBehaviour {

    public FSScrollController scrollController;

    private mapSceneScriptController scriptControllerScript;
    private string modelNumber = string.Empty;

    public void applyProperties(mapSceneScriptController scriptController) {
        scriptControllerScript = scriptController;

        if (scrollController == null && scriptControllerScript.mapObj != null) {
            scrollController = scriptControllerScript.mapObj.GetComponent<FSScrollController>();
        }

        GameObject deviceCheckObj = GameObject.Find("DeviceManager");
        if (deviceCheckObj != null) {
            DeviceCheck deviceCheckComponent = deviceCheckObj.GetComponent<DeviceCheck>();
            if (deviceCheckComponent != null && deviceCheckComponent.modelNumber != null) {
                modelNumber = deviceCheckComponent.modelNumber;
            }
        }

        Debug.Log("mapSceneReScalePos: device = " + modelNumber + ", map bottom limit = " + mapMinY());
    }

    public float mapMinY() {
        if (scrollController == null) {
            Debug.Log("mapSceneReScalePos: no FSScrollController, map bottom limit = 0");
            return 0f;
        }

        if (modelNumber == "iPhone X") {
            return scrollController.iPhoneXMinHeight;
        }
        if (modelNumber == "iPad") {
            return scrollController.iPadMinHeight;
        }
        return scrollController.contentOverflowBottomY;
    }
}
