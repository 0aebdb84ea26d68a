/*
 * Keeps one persistent loading overlay that fades out the screen, loads the next scene
 * asynchronously and fades back in, and decides when a between-scene ad may be shown.
 * loadSceneAnime maps a short name to a scene and starts delayLoadScene, which runs first in
 * move-in mode and then restarts itself in fade-out mode. The ad gate lives in PlayerPrefs as a
 * saved target time string, a SceneTransferAdAvailable flag that is set once that time passes, and
 * a LevelPlayed counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class loadScreen : MonoBehaviour {

    public static loadScreen Instance;
    public Button startButton;
    public GameObject fadeObj;
    public Image fadeImage;
    private AsyncOperation async;
    public Animator loadingAnimation;

    public string currentScene;
    public string previousScene;
    public string notes = "MainMenu Map Level ";

    private string tutorialScene = "00_Tutorial";
    private string titleScene = "01_MainMenu";
    private string mapScene = "02_Map";
    public string levelScene = "03_Level";
    private string loadScene = "00_LoadScene";
    /// <summary>
    /// Added with AddMinutes in Update, so 2.5 places the next ad window two and a half minutes
    /// ahead.
    /// </summary>
    private float sceneTransferAdTimer = 2.5f; // how long in minutes before ads can be shown again
    /// <summary>
    /// Compared with a strict greater-than, so with 3 an ad is allowed once LevelPlayed reaches 4.
    /// </summary>
    private float levelPlayed = 3f; //how many levels played to see ads


    private bool triggerScene;
    public GameObject LoadContentObj;
    private GraphicRaycaster graphicRaycaster;

    public jsonProgression playerProgressionScript;
    public bool enableSceneTransferAdCountdown = false;
    private bool updateFutureTimer = false;
    private DateTime currentTime;
    private string targetSceneTransferTimeString;
    private DateTime targetSceneTransferTime;
    private TimeSpan timeDiff;
    private mapUI mapComponent;


    void Awake () {

        // Unity's object-to-bool conversion treats a destroyed earlier instance as absent. The
        // parent object is destroyed or kept, so the whole overlay canvas travels between scenes.
        if (Instance == true) {
            DestroyImmediate(transform.parent.gameObject);
        } else {
            DontDestroyOnLoad(transform.parent.gameObject);
            Instance = this;

            //save the time at which SceneTransferAds can appear in the future
            if (!PlayerPrefs.HasKey("sceneTransferAdTimeSaveKey")) {
                // Seeds the target with the current moment on first launch, so the DateTime.Parse
                // in checkSceneTransferTimer has a value to read.
                PlayerPrefs.SetString("sceneTransferAdTimeSaveKey", DateTime.Now.ToString());
            }
        }
    }

    void Start () {

        if (Application.loadedLevelName == levelScene) {
            currentScene = levelScene;
        }

        // The raycaster on the parent canvas stays off while the overlay is hidden, so the overlay
        // does not catch input.
        graphicRaycaster = transform.parent.GetComponent<GraphicRaycaster>();
        graphicRaycaster.enabled = false;

        checkSceneTransferTimer();
    }

    void Update () {

        // While the ad flag is available, the saved target is rewritten every frame to now plus
        // sceneTransferAdTimer minutes, so the later countdown starts from the last frame this
        // ran.
        if (updateFutureTimer) {
            PlayerPrefs.SetString("sceneTransferAdTimeSaveKey", DateTime.Now.AddMinutes(sceneTransferAdTimer).ToString());
            targetSceneTransferTimeString = PlayerPrefs.GetString("sceneTransferAdTimeSaveKey");
            targetSceneTransferTime = DateTime.Parse(targetSceneTransferTimeString);
        }

        // When the target passes, the flag is set and the countdown stops; updateFutureTimer then
        // keeps pushing the target forward until checkAdsAvailability turns it off.
        if (enableSceneTransferAdCountdown) {
            bool reachedTargetTime = hasReachedTargetTime();

            if (reachedTargetTime) {
                Debug.Log("enableSceneTransferAdCountdown_start");
                enableSceneTransferAdCountdown = false;
                PlayerPrefs.SetInt("SceneTransferAdAvailable", 1); // 0:not avalable || 1:available
                updateFutureTimer = true;
                Debug.Log("enableSceneTransferAdCountdown_end");
            }
        }
    }

    /// <summary>
    /// Reloads the saved target and, only when more than 10 main levels are unlocked, either keeps
    /// an available flag refreshed or starts counting down.
    /// </summary>
    void checkSceneTransferTimer () {
        currentTime = DateTime.Now;
        targetSceneTransferTimeString = PlayerPrefs.GetString("sceneTransferAdTimeSaveKey");
        targetSceneTransferTime = DateTime.Parse(targetSceneTransferTimeString);

        int mainlevels = PlayerPrefs.GetInt("MainLevelUnlocked");
        if (mainlevels > 10) {

            int sceneADAvaialble = PlayerPrefs.GetInt("SceneTransferAdAvailable");

            if (sceneADAvaialble == 1) {
                Debug.Log("ADS IS AVAIALBLE");
                updateFutureTimer = true;
            }
            else {
                enableSceneTransferAdCountdown = true;
            }
        }

    }

    /// <summary>
    /// A negative difference means the target lies in the past; e.g. target 12:00:00 and now
    /// 12:00:05 gives -5 seconds, so this returns true.
    /// </summary>
    bool hasReachedTargetTime () {

        bool isItTime = false;

        timeDiff = targetSceneTransferTime.Subtract(DateTime.Now);

        if (timeDiff.TotalSeconds < 0) {
            isItTime = true;
        }

        return isItTime;

    }

    /// <summary>
    /// Shows the ad when ads are not removed, more than 10 main levels are unlocked, the scene is
    /// not the main menu, and either the flag is set or LevelPlayed exceeds levelPlayed. Showing it
    /// clears the flag and counter and restarts the countdown toward the last saved target.
    /// </summary>
    public void checkAdsAvailability () {

        if (PlayerPrefs.GetInt("RemoveAds") == 1) {
            return;
        }

        Debug.Log("CHECK ADS AVAILABILITY");

        int mainlevels = PlayerPrefs.GetInt("MainLevelUnlocked");

        if (mainlevels > 10 && currentScene != "01_MainMenu") {
            if (PlayerPrefs.GetInt("SceneTransferAdAvailable") == 1 || PlayerPrefs.GetInt("LevelPlayed") > levelPlayed) {
                GameObject.Find("Managers").GetComponent<AdManager>().switchSceneAd();
                PlayerPrefs.SetInt("SceneTransferAdAvailable", 0); // 0:not avalable || 1:available
                PlayerPrefs.SetInt("LevelPlayed", 0);
                updateFutureTimer = false;
                enableSceneTransferAdCountdown = true;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>> PLAY ADS <<<<<<<<<<<<<<<<<<<<<<<<<<<<");
            }
        }
        else {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>> DO NOT PLAY ADS <<<<<<<<<<<<<<<<<<<<<<<<<<<<");
        }

        Debug.Log("Current avaialbilty =  " + PlayerPrefs.GetInt("SceneTransferAdAvailable"));
    }


    /*---------------------------------------------
    GENERIC SCENE MANAGEMENT SCRIPT
    ---------------------------------------------*/
    public void loadSceneAnime (string levelName) {

        TimerManager timerManagerScript = GameObject.Find("Managers").GetComponent<TimerManager>();

        // A player on the main menu who has not finished the tutorial is sent to the tutorial
        // whatever name was requested.
        if (Application.loadedLevelName == "01_MainMenu"
            && PlayerPrefs.GetInt("CompletedTutorial") == 0) {
            levelName = "Tutorial";
        }

        // triggerScene blocks further requests until the fade-out branch clears it, so repeated
        // taps start one transition. WaitForSeconds uses scaled time, so the scale is restored to
        // keep the waits from stalling.
        if (!triggerScene) {
            Time.timeScale = 1;
            triggerScene = true;

            switch (levelName) {
                case "MainMenu":
                    StartCoroutine(delayLoadScene(titleScene, true));
                    break;
                case "Map":
                    StartCoroutine(delayLoadScene(mapScene, true));
                    if (startButton != null) {
                        startButton.interactable = false;
                    }
                    break;
                case "Level":
                    StartCoroutine(delayLoadScene(levelScene, true));
                    break;
                case "Tutorial":
                    StartCoroutine(delayLoadScene(tutorialScene, true));
                    break;
                default:
                    break;
            }
        }
    }


    /*---------------------------------------------
        LOADING SCENES
    ---------------------------------------------*/
    IEnumerator delayLoadScene (string levelName, bool moveIn) {

        if (moveIn) {
            Debug.Log("delayLoadScene_start_moveIn");
            // show panel
            graphicRaycaster.enabled = true;
            loadingAnimation.enabled = true;

            Debug.Log("trigger fade in animation");
            loadingAnimation.Play("FadeIn");
            if (currentScene == "03_Level") {
                checkAdsAvailability();
            }
            yield return new WaitForSeconds(loadingAnimation.runtimeAnimatorController.animationClips[0].length);
            fadeImage.enabled = true;
            LoadContentObj.SetActive(true);
            LoadContentObj.GetComponent<Animator>().Play("Loading");
            yield return new WaitForSeconds(LoadContentObj.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length);
            async = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
            // Activation is held back so the scene does not swap in mid-animation; Unity stops
            // progress at 0.9 while activation is held, which the 0.89 check releases.
            async.allowSceneActivation = false;

            while (!async.isDone) {
                int progressPercentage = (int)(async.progress * 100);

                if (async.progress >= 0.89) {

                    async.allowSceneActivation = true;
                }
                yield return null;
            }

            // Runs at most once, since the body restarts the coroutine in fade-out mode and exits
            // with yield break.
            while (async.isDone) {
                previousScene = currentScene;
                currentScene = levelName;

                // Returning from a level to the map opens the heart refill popup when lives are
                // zero, and otherwise the map's popup sequence.
                if (previousScene == "03_Level" && currentScene == "02_Map") {
                    mapComponent = GameObject.Find("Map").GetComponent<mapUI>();
                    if (PlayerPrefs.GetInt("PlayerLives") == 0) {
                        mapComponent.refillHeartComponent.triggerPopup(true);
                    }
                    else {
                        mapComponent.setupPopupSequences();
                    }

                }

                // The persistent canvas is pointed at the new scene's main camera, because
                // single-mode loading unloaded the old scene.
                transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;

                StartCoroutine(delayLoadScene(levelName, false));
                yield break;
            }
        }
        else {
            // hide panel
            graphicRaycaster.enabled = false;
            loadingAnimation.Play("FadeOut");
            LoadContentObj.SetActive(false);
            yield return new WaitForSeconds(loadingAnimation.runtimeAnimatorController.animationClips[1].length);
            fadeImage.enabled = false;
            loadingAnimation.enabled = false;
            // Clearing the flag only after the fade-out clip is what lets loadSceneAnime accept
            // the next request.
            triggerScene = false;
        }

    }
}
