/*
 * Gives the map's lowest scroll position for the device. applyProperties reads the model name from
 * the DeviceManager object's DeviceCheck. mapMinY then returns the scroll controller's iPhone X or
 * iPad limit, or its default bottom, which is also what it returns before applyProperties has run.
 */
using UnityEngine;
using ALRATO.Handlers;

// The map's lowest scroll position for this device.
public class mapSceneReScalePos : MonoBehaviour {

    public FSScrollController scrollController;

    private string modelNumber;

    public void applyProperties(mapSceneScriptController scriptController) {
        modelNumber = GameObject.Find("DeviceManager").GetComponent<DeviceCheck>().modelNumber;

        Debug.Log("mapSceneReScalePos: device = " + modelNumber + ", map bottom limit = " + mapMinY());
    }

    public float mapMinY() {
        if (modelNumber == "iPhone X") {
            return scrollController.iPhoneXMinHeight;
        }
        if (modelNumber == "iPad") {
            return scrollController.iPadMinHeight;
        }
        return scrollController.contentOverflowBottomY;
    }
}
