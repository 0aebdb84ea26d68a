/*
 * Sets up the level scene. It locates shared managers by object name, hands each one the
 * references it needs, and starts them in a fixed sequence. It also adjusts the camera size for
 * specific device models, reloads the level on restart and lays out the objective icons. Awake
 * only does lookups and applies the iPhone X camera factor. Start runs after every Awake in the
 * scene and calls each manager's triggerStart or property setter in turn. deviceCheckComponent
 * stays null when no DeviceManager object exists, and that null value is passed on to the popup
 * menu and the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScriptManager : MonoBehaviour
{

    public gameStatus gameStatusScript;
    public sceneInfo sceneInfoScript;
    public basicSettings basicSettingsScript;
    public objective objectiveScript;
    public JsonLoader jsonLoaderScript;
    public cannonManager cannonScript;
    public GameObject[] balls;
    public List<GameObject> destroyBallList = new List<GameObject>();
    public GameObject popupMenuObj;
    public popupMenu popupMenuScript;
    public tempSave tempSaveScript;
    public ballManager ballManagerScript;
    public textAnimeController textAnimeControllerScript;
    public collectorManager collectorManagerScript;
    public prefabManager prefabManagerScript;
    public TimerManager timeManagerScript;
    public AdManager adManagerScript;
    public playerManager playerManagerScript;
    GameObject sfxControllerObj;
    public sfxController sfxControllerScript;
    public GameObject gameManagerObj;
    public ScoreManager ScoreManagerScript;
    public GameObject restartButtonObj;
    public GameObject nextLevelButtonObj;
    public GameObject previousLevelButtonObj;
    public GameObject heartButtonObj;
    public ingredientManager ingredientManagerScript;
    int childNum;
    int arrayIndex;
    public GameObject targetIngredientIcon;
    jsonProgression playerProgressionScript;
    public Sprite ingredientShadowSprite; // used in ObjectivePopupObjIcons.cs

    public loadScreen loadScreenScript;
    GameObject tutorialObj;
    public Tutorial_Logic tutorialComponent;
    public menuManager menuManagerComponent;
    public HapticBridge hapticBridgeComponent;
    public JsonAchievement jsonAchievementComponent;
    GameObject deviceCheckObj;
    DeviceCheck deviceCheckComponent;

    private void Awake()
    {
        // DeviceManager is optional; without it, neither Awake nor setCameraSize makes a
        // device-specific camera change.
        deviceCheckObj = GameObject.Find("DeviceManager");
        if (deviceCheckObj != null)
        {
            deviceCheckComponent = deviceCheckObj.GetComponent<DeviceCheck>();
            if (deviceCheckComponent.modelNumber == "iPhone X")
            {
                // Scales the size already set in the scene by a factor. For example, size 5 with a
                // factor of 1.2 gives 6.
                Camera.main.orthographicSize = Camera.main.orthographicSize * deviceCheckComponent.iPhoneXCameraSize;
            }
        }
        // Set on every Awake of this scene.
        tempSaveScript.developModeOn = true;
        // These objects must exist and be active under these exact names. GameObject.Find returns
        // null otherwise, and each following line uses the result directly.
        GameObject textAnimeManager = GameObject.Find("TextAnimeManager");
        textAnimeControllerScript = textAnimeManager.GetComponent<textAnimeController>();
        restartButtonObj = GameObject.Find("restartButton");
        nextLevelButtonObj = GameObject.Find("nextLevelButton");
        previousLevelButtonObj = GameObject.Find("previousLevelButton");
        heartButtonObj = GameObject.Find("heart_on_2x");
        GameObject playerProgression = GameObject.Find("playerProgression");
        playerProgressionScript = playerProgression.GetComponent<jsonProgression>();
        GameObject collectorManagerObj = GameObject.Find("collectors");
        collectorManagerScript = collectorManagerObj.GetComponent<collectorManager>();
    }
    void Start()
    {
        // Basic settings start first; the remaining managers are then started in exactly the order
        // written below.
        basicSettingsScript.triggerStart();
        hapticBridgeComponent = GetComponent<HapticBridge>();
        Camera.main.GetComponent<cameraProperties>().applyProperties();
        GameObject managersObj = GameObject.Find("Managers");
        sfxControllerObj = GameObject.Find("sfxController");
        if (sfxControllerObj != null)
        {
            sfxControllerScript = sfxControllerObj.GetComponent<sfxController>();
        }
        playerManagerScript = managersObj.GetComponent<playerManager>();
        timeManagerScript = managersObj.GetComponent<TimerManager>();
        adManagerScript = managersObj.GetComponent<AdManager>();
        jsonAchievementComponent = managersObj.GetComponent<JsonAchievement>();
        GameObject loadScreenObj = GameObject.Find("FadeCanvas");
        Transform loadScreenObj_childTrans = loadScreenObj.transform.GetChild(0);

        loadScreenScript = loadScreenObj_childTrans.GetComponent<loadScreen>();
        // GetComponent<ScriptManager>() hands over this same component to the managers that need
        // it.
        collectorManagerScript.applyProperties(GetComponent<ScriptManager>(), popupMenuScript);
        jsonLoaderScript.triggerStart();

        prefabManagerScript.triggerStart();
        ingredientManagerScript.applyProperties(GetComponent<ScriptManager>(), basicSettingsScript);
        sceneInfoScript.triggerStart();
        objectiveScript.triggerStart(menuManagerComponent);
        ballManagerScript.assignProperties(playerProgressionScript, hapticBridgeComponent);
        textAnimeControllerScript.triggerStart(GetComponent<ScriptManager>());
        popupMenuScript.triggerStart(deviceCheckComponent, collectorManagerScript, playerManagerScript, ingredientManagerScript);
        adManagerScript.applyProperties(popupMenuScript, playerManagerScript);
        cannonScript.assignScript();
        GameObject scoreTextObj = GameObject.Find("scoreRequiredText");
        // Resets the hidden-object counter to the level's required count when the scene starts.
        objectiveScript.totalHiddenRemain = objectiveScript.hiddenObjRequired;
        // Runs after the iPhone X scaling done in Awake. On an iPad it sets an absolute size
        // rather than scaling the current one.
        setCameraSize();

        // Tutorial setup runs only in scenes that contain a TutorialSettings object. It receives
        // the device check, the popup menu and the cannon's movement and shoot components.
        tutorialObj = GameObject.Find("TutorialSettings");
        if (tutorialObj != null)
        {
            tutorialComponent = tutorialObj.GetComponent<Tutorial_Logic>();
            tutorialComponent.startManually(deviceCheckComponent, popupMenuScript, cannonScript.cannonMovementScript, cannonScript.cannonShootScript);
        }
    }
    public void restart()
    {
        // Copies the current level into tempSave, then reloads the level scene by name.
        tempSaveScript.savedLevel = basicSettingsScript.currentLevel;
        loadGameScene();
    }
    void loadGameScene()
    {
        SceneManager.LoadScene("03_Level");
    }
    void setCameraSize()
    {
        // The null check comes first, so modelNumber is not read when no DeviceManager was found.
        if (deviceCheckComponent != null && deviceCheckComponent.modelNumber == "iPad")
        {
            Camera.main.orthographicSize = deviceCheckComponent.iPadAirCameraSize;
        }
    }
    /// <summary>
    /// Places one text and one sprite for each non-null objective target into consecutive slots
    /// under the objective's first child, then fills in the remaining count and the icon.
    /// </summary>
    public void positionIconAndText()
    {
        childNum = 0; // [important] child object starts from 0
        arrayIndex = 0;
        // childNum counts only non-null targets and picks the UI slot, while arrayIndex counts
        // every entry and indexes targetRemain. Example: targets [Tomato, null, Corn] put Tomato
        // in slot 0 with targetRemain[0], and Corn in slot 1 with targetRemain[2].
        foreach (GameObject objName in objectiveScript.targetName)
        {
            if (objName != null)
            {
                // Slots are found by name (Text0, sprite0, ...) and moved onto the child at the
                // same index, so the container's child order must match the slot numbers.
                GameObject icon = objectiveScript.transform.GetChild(0).Find("Text" + childNum).gameObject;
                GameObject sprite = objectiveScript.transform.GetChild(0).Find("sprite" + childNum).gameObject;
                icon.transform.position = objectiveScript.transform.GetChild(0).GetChild(childNum).gameObject.transform.position;
                sprite.transform.position = objectiveScript.transform.GetChild(0).GetChild(childNum).gameObject.transform.position;

                // update sprite script spriteName
                objectivePopupObjIcons objectivePopupObjIconsScript = sprite.GetComponent<objectivePopupObjIcons>();
                // Passes the target's current sprite name on to objectivePopupObjIcons.
                objectivePopupObjIconsScript.spriteName = objName.GetComponent<SpriteRenderer>().sprite.name;

                // get data from arrays
                Text iconText = icon.GetComponent<Text>();
                SpriteRenderer iconSprite = sprite.GetComponent<SpriteRenderer>();

                // update icon
                icon.GetComponent<Text>().text = objectiveScript.targetRemain[arrayIndex].ToString(); // update icon number on init
                iconText.text = objectiveScript.targetRemain[arrayIndex].ToString(); // update icon number on run (practically same as above)
                // Loads the icon from Resources using the target object's name, so a sprite with
                // that same name must exist under Graphics/Sprites.
                iconSprite.sprite = Resources.Load<Sprite>("Graphics/Sprites/" + objectiveScript.targetName[arrayIndex].name);

                childNum++;
            }
            arrayIndex++;
        }
    }
}
