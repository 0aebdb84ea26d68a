/*
 * Holds inspector lists and timing values for a group of ingredient objects, plus references to
 * the text animation and script managers. Its one coroutine waits the given seconds, then asks the
 * collectorManager on the scene object named "collectors" to pick a collector at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class parentObj : MonoBehaviour
{
    public List<string> objName = new List<string>();
    public List<GameObject> selectedObjs = new List<GameObject>();
    public List<GameObject> objs = new List<GameObject>();
    public List<int> objNum = new List<int>();

    private float countDownTimer = 0;
    /// <summary>
    /// Separate from RandomSelectCollector's delay parameter, which hides this field inside that
    /// coroutine.
    /// </summary>
    public float delay = 5;     // aka delayDestroyTime
    public float animeDelaySec = 2;
    public bool triggerAllObj = false;
    private int countRotation = 0;

    private ballManager ballScript;
    public textAnimeController textAnimeControllerScript;
    public ScriptManager scriptManagerScript;

    public bool enableCountDown;

    float spawnTime = 1.5f;
    float spawnDelay;
    float minSeconds;
    float maxSeconds;

    public bool animatorTrigger = false;
    public RuntimeAnimatorController testController;

    public List<GameObject> ingredientObjs = new List<GameObject>();

    public bool topToBottom = true;
    public GameObject scoreCanvas;
    public GameObject scoreTextObj;

    IEnumerator RandomSelectCollector(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject.Find("collectors").GetComponent<collectorManager>().randomSelectCollector();
    }
}
