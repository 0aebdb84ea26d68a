/*
 * On Start, looks up the rescale and map UI components from their assigned objects, then passes
 * this controller to both through applyProperties, rescaler first.
 */
using UnityEngine;

public class mapSceneScriptController : MonoBehaviour
{
    public GameObject mapObj;
    public mapUI mapUIScript;
    public GameObject scaleControllerObj;
    public mapSceneReScalePos mapSceneReScalePosScript;

    // Start is called before the first frame update
    void Start()
    {
        mapSceneReScalePosScript = scaleControllerObj.GetComponent<mapSceneReScalePos>();
        mapUIScript = mapObj.GetComponent<mapUI>();

        mapSceneReScalePosScript.applyProperties(GetComponent<mapSceneScriptController>());
        mapUIScript.applyProperties(GetComponent<mapSceneScriptController>());
    }
}
