/*
 * Builds the level scene entirely from code. It creates the camera, managers, cannon, world-space
 * and UI canvases, popups, in-game menu, layered music and, outside the tutorial, the developer
 * panel. Then it fills the scripts' inspector fields with the objects just made. All creation
 * comes first and the field wiring second, so every local is in hand before the assignments near
 * the end read it. Buttons are hooked to popupMenu, menuManager or developerControls methods as
 * their OnClick listeners. Layout returns a Refs for the tutorial builder to extend; Build
 * discards it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// 03_Level (and, with tutorial = true, the level part of 00_Tutorial): the objects the level scripts find by name or
/// tag, the scripts on them and the inspector fields they read, the popups and their buttons. ScriptManager on
/// "GameManager" runs the fixed start order; JsonLoader then instantiates the theme and the level layout
/// (Prefabs.cs) from LevelData/Level_N.
/// Buttons a player clicks (Play's `click NAME`): objective "objectiveStartButton"; power-up tips "closeButton"; win
/// "winNextButton", "winReplayButton"; out of eggs "buyEggsButton", "freeEggButton", "outOfEggGiveUpButton"; fail
/// "Bttn-yellow" (retry), "failMapButton"; out of hearts "refillAllHeartsButton", "freeHeartVideoButton",
/// "outOfHeartMapButton"; menu "MenuButton", "resumeButton", "musicOnButton"/"musicOffButton", "sfxOnButton"/
/// "sfxOffButton", "restartButton", "homeButton", confirm "yesButton"/"noButton"; developer panel "devButton" (opens
/// it), "devHeartPlus"/"devHeartMinus", "devCoinsPlus"/"devCoinsMinus", "devSpeedPlus"/"devSpeedMinus",
/// "nextLevelButton"/"previousLevelButton", "devNum"+digits/"devLoadTyped"/"devClear", "devRestart", "devMap",
/// "devLoadMap", "devLoadLevel", "devSplash", "devReset", "devFps", "devUnlockAll", "devSaveLevel". Aim with
/// `drag`, shoot with `tap`.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Builds the full level, with the developer panel, and ignores the returned Refs.
    /// </summary>
    public static void Build() => Layout(false);

    /// <summary>What TutorialScene adds its objects to.</summary>
    public class Refs
    {
        /// <summary>
        /// Filled at the end of Layout from the objects built there, so a caller gets the same
        /// instances the level scripts were wired to.
        /// </summary>
        public GameObject canvas, topPanelIcons;
        public objective objective;
        public ingredientManager ingredientManager;
        public textAnimeController textAnime;
        public objectiveTextIcon objectiveTextIcon;
    }

    /// <summary>
    /// Shorthand so the many text objects below read as one short call each.
    /// </summary>
    static Text T(string name, Transform parent, string text = "") => B.Text(name, parent, text);

    static GameObject Canvas(string name, Transform parent = null, bool active = true)
    {
        var go = B.Obj(name, parent);
        go.AddComponent<Canvas>();
        // The GraphicRaycaster is what lets the Buttons under this canvas receive clicks.
        go.AddComponent<GraphicRaycaster>();
        // Passing active false hides the canvas and everything under it; the menu canvas is built
        // this way.
        go.SetActive(active);
        return go;
    }

    /// <summary>A popup object with the popup clips popupMenu plays by name (clip 0 is the enter clip).</summary>
    static GameObject Popup(string name, Transform parent, bool animatorEnabled = true)
    {
        // Popups start inactive. The four clips are added in this order, so the upward enter clip
        // is clip 0. The out-of-eggs popup passes false to keep its Animator off.
        var go = B.Inactive(name, parent);
        go.AddComponent<Image>();
        B.Animator(go, "level_popupEnterSceneUpward", 0.5f, "level_popupLeaveSceneDownward", 0.5f,
            "level_popupEnterSceneDownward", 0.5f, "level_popupLeaveSceneUpward", 0.5f).enabled = animatorEnabled;
        return go;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick, string label = null) => B.Button(name, parent, onClick, label);

    public static Refs Layout(bool tutorial)
    {
        // Runs before any object is built; the Persistent.SfxController() and Persistent.TempSave
        // reads further down come after it.
        Persistent.Ensure();
        var refs = new Refs();
        // Gates the developer panel block, so the tutorial variant never builds it.
        bool hasLevelTools = !tutorial;

        // ---------- camera ----------
        var cam = B.Camera(10f);
        cam.gameObject.AddComponent<cameraProperties>();
        // Kept so the in-game menu can reach it as cameraShakeScript.
        var shake = cam.gameObject.AddComponent<CameraShake>();

        // ---------- managers found by name ----------
        var managers = B.Obj("Managers");
        // playerManager, TimerManager, AdManager, JsonAchievement and AppManager all share the
        // single "Managers" object; only AdManager is wired further down, to
        // popup.adManagerScript.
        var playerManager = managers.AddComponent<playerManager>();
        managers.AddComponent<TimerManager>();
        var adManager = managers.AddComponent<AdManager>();
        managers.AddComponent<JsonAchievement>();
        managers.AddComponent<AppManager>();
        B.Obj("IAP").AddComponent<InGamePurchase.Purchaser>();   // the store page's packs (StorePopup finds "IAP")

        // Handed to the menu as sfxScript, so the SFX buttons act on this controller.
        var sfx = Persistent.SfxController();

        var gameManager = B.Obj("GameManager");
        var sceneInfoObj = B.Obj("sceneInfo");
        var ingredientManagerObj = B.Obj("ingredientManager");
        var balls = B.Obj("balls");
        var collectors = B.Obj("collectors");
        // These three objects get no script and no kept reference; they are created only so that
        // objects can be found by their names.
        B.Obj("objs");
        B.Obj("obstacles");
        B.Obj("powerUps");
        var prefabManagerObj = B.Obj("prefabManager");
        var textAnimeObj = B.Obj("TextAnimeManager");

        // ---------- cannon ----------
        // hangs at the top, pointing down (z 180): targetPoint (cannonAimer) is placed along its up axis.
        var cannon = B.Obj("cannon", null, 0, 8f);
        // With this rotation, a child at local y +1 sits below the cannon in world space:
        // ballSpawner and eggWhiteAnime end up at world y 7, not 9.
        cannon.transform.eulerAngles = new Vector3(0, 0, 180f);
        cannon.AddComponent<SpriteRenderer>();
        var ballSpawner = B.Obj("ballSpawner", cannon.transform, 0, 1f);
        var eggWhite = B.Obj("eggWhiteAnime", cannon.transform, 0, 1f);
        eggWhite.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/Sprites/eggWhite");
        // This Animator's controller is later handed to cannonManager.eggWhiteAnimator.
        B.Animator(eggWhite, "eggWhiteDropDownAnime", 0.5f, "eggWhitePullBackAnime", 0.3f);
        // The smoke starts inactive and goes both to cannonManager.smokeObj and to
        // cannonShoot.smokeObjPos.
        var smoke = B.Inactive("smoke", cannon.transform);
        smoke.AddComponent<ParticleSystem>();
        // The aimer is a top-level object, not a child of the cannon, so the cannon's rotation
        // does not carry over to it; cannonManager and cannonAimer both receive it.
        var aimer = B.Obj("aimer");
        // Four scripts share the cannon object; only cannonMovement is pointed at another of them
        // (cannonAimer), further down.
        var cannonManager = cannon.AddComponent<cannonManager>();
        var cannonShoot = cannon.AddComponent<cannonShoot>();
        var cannonMovement = cannon.AddComponent<cannonMovement>();
        var cannonAimer = cannon.AddComponent<cannonAimer>();

        // ---------- GameManager scripts ----------
        var gameStatus = gameManager.AddComponent<gameStatus>();
        var basicSettings = gameManager.AddComponent<basicSettings>();
        var jsonLoader = gameManager.AddComponent<JsonLoader>();
        var objective = gameManager.AddComponent<objective>();
        var objectiveTextIcon = gameManager.AddComponent<objectiveTextIcon>();
        var haptic = gameManager.AddComponent<HapticBridge>();
        // ScriptManager's references to the scripts added here are assigned in the
        // inspector-fields section below, not at creation.
        var scriptManager = gameManager.AddComponent<ScriptManager>();

        var sceneInfo = sceneInfoObj.AddComponent<sceneInfo>();
        var ingredientManager = ingredientManagerObj.AddComponent<ingredientManager>();
        var ballManager = balls.AddComponent<ballManager>();
        var collectorManager = collectors.AddComponent<collectorManager>();
        var prefabManager = prefabManagerObj.AddComponent<prefabManager>();
        var textAnime = textAnimeObj.AddComponent<textAnimeController>();

        // ---------- world-space texts: floating scores, combo/style score, recipe bubble ----------
        var scoreManagerObj = Canvas("ScoreManager");
        // World-space render mode lets floating score texts sit at world positions, over the balls
        // and ingredients.
        scoreManagerObj.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        var scoreManager = scoreManagerObj.AddComponent<ScoreManager>();
        // Floating score texts are instantiated from this prefab; green and orange are the two
        // tints ScoreManager is given.
        scoreManager.scoreTextPrefab = Resources.Load<GameObject>(Prefabs.ScoreTextPath);
        scoreManager.green = new Color(0.3f, 0.8f, 0.3f);
        scoreManager.orange = new Color(1f, 0.6f, 0.1f);

        var styleCanvas = Canvas("StyleTextCanvas");
        var comboText = T("comboText", styleCanvas.transform);
        var styleScoreText = T("styleScoreText", styleCanvas.transform);

        var recipeBubble = B.Inactive("recipeBubble", styleCanvas.transform);
        recipeBubble.AddComponent<SpriteRenderer>();
        // Three ingredient sets, each an icon sprite plus a count text, are added in order, so
        // bubbleIngredSet[i] is "ingredientSet"+i.
        for (int i = 0; i < 3; i++)
        {
            var set = B.Obj("ingredientSet" + i, recipeBubble.transform);
            B.Obj("icon", set.transform).AddComponent<SpriteRenderer>();
            T("count", set.transform);
            collectorManager.bubbleIngredSet.Add(set);
        }
        collectorManager.recipeBubble = recipeBubble;
        collectorManager.recipeText = T("recipeText", recipeBubble.transform);

        // ---------- style texts (children of TextAnimeManager, each with an Animator; only these are its children) ----------
        GameObject Style(string name, float length = 1f)
        {
            // Each style text is an inactive wrapper holding a "label" child with the Text and an
            // Animator with one clip named after it. For example, Style("Nice") gives an inactive
            // "Nice" whose label plays "NiceAnime" for 1 s.
            var go = B.Inactive(name, textAnimeObj.transform);
            var label = B.Obj("label", go.transform);
            label.AddComponent<Text>().text = name;
            B.Animator(label, name + "Anime", length);
            return go;
        }
        textAnime.ingredientMasterObj = Style("IngredientMaster");
        textAnime.goodSeasoningObj = Style("GoodSeasoning");
        textAnime.fullOfFlavorObj = Style("FullOfFlavor");
        textAnime.soSmoothObj = Style("SoSmooth");
        textAnime.niceObj = Style("Nice");
        textAnime.masterChefObj = Style("MasterChef");
        // List order sets the index: element 0 is the one-star text and element 2 the three-star
        // text, each with a 1.5 s clip.
        textAnime.starAwardAnimation.Add(Style("OneStarText", 1.5f));
        textAnime.starAwardAnimation.Add(Style("TwoStarsText", 1.5f));
        textAnime.starAwardAnimation.Add(Style("ThreeStarsText", 1.5f));
        textAnime.gameManagerObj = gameManager;
        textAnime.scoreText = styleScoreText;
        textAnime.comboText = comboText;
        // These are the numeric values the scene holds for textAnimeController: 500 for ingredient
        // master, 100 per style text, 300 per recipe, and a count of 3 for each of the three
        // thresholds.
        textAnime.ingredientMasterScore = 500;
        textAnime.styleTextScore = 100;
        textAnime.recipeTextScore = 300;
        textAnime.numOfIngredientTypes = 3;
        textAnime.niceCombosRequired = 3;
        textAnime.ingredientsNeeded = 3;
        textAnime.extraEggYOffset = 1f;
        // Two extra-egg texts go on the style canvas and are added in order as extraEggText[0] and
        // [1].
        for (int i = 0; i < 2; i++) textAnime.extraEggText.Add(T("extraEggText" + i, styleCanvas.transform));

        // ---------- the UI canvas: top panel, menu button, egg bubble, stars ----------
        var canvas = Canvas("Canvas");
        var topPanel = B.Obj("TopPanel", canvas.transform);
        topPanel.AddComponent<Image>();
        // The top panel carries two slide-down clips; the one named for iPhone X is listed second.
        B.Animator(topPanel, "TopPanelSlideDown", 0.5f, "iPhoneXTopPanelSlideDown", 0.5f);
        // This one text, starting at "0", is shared as ScoreManager.totalScoreText and
        // objective.currentScoreText, so both scripts write to the same label.
        var scoreLabel = T("scoreText", topPanel.transform, "0");
        var scoreRequiredText = T("scoreRequiredText", topPanel.transform);
        var topIcons = B.Obj("topPanelIngredients", topPanel.transform);
        // Obj makes a plain Transform, so a RectTransform is added for layout under the canvas;
        // this object is also returned as Refs.topPanelIcons.
        topIcons.AddComponent<RectTransform>();
        // The start and end markers are anchored at x -300 and +300, 600 units apart, and go to
        // popupMenu as t_startingLength and t_endLength.
        var tStart = B.Obj("t_startingLength", topPanel.transform, -300, 0); tStart.AddComponent<RectTransform>().anchoredPosition = new Vector2(-300, 0);
        var tEnd = B.Obj("t_endLength", topPanel.transform, 300, 0); tEnd.AddComponent<RectTransform>().anchoredPosition = new Vector2(300, 0);

        var starMeter = B.Obj("starMeter", topPanel.transform);
        var starImages = new Image[3];
        var starAnimators = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            starImages[i] = B.Image("star" + (i + 1), starMeter.transform);
            // The stars start hidden; the images and their blink Animators go to objective in the
            // same index order, star1 through star3.
            starImages[i].enabled = false;
            starAnimators[i] = B.Animator(starImages[i].gameObject, "YellowStarBlinkInAnime", 0.5f);
        }

        var bubble = B.Image("ballRemainBubble", canvas.transform);
        // The egg-count bubble starts hidden and goes to cannonManager together with its
        // shotsRemainText child.
        bubble.enabled = false;
        var shotsRemainText = T("shotsRemainText", bubble.transform);

        // ---------- popups ----------
        var popupsObj = B.Obj("popups");
        // popupMenu lives on the "popups" parent, and the PopupCanvas holding every popup is its
        // child, so scriptManager gets both the object and the script.
        var popup = popupsObj.AddComponent<popupMenu>();
        var popupCanvas = Canvas("PopupCanvas", popupsObj.transform);

        var dim = B.Image("dimBackground", popupCanvas.transform);
        // The dim background and its fade Animator are shared by popupMenu, menuManager and the
        // developer panel.
        var dimAnimator = B.Animator(dim.gameObject, "level_background_fade_in", 0.5f, "level_background_fade_out", 0.5f);

        // objective popup: level number, eggs, targets; the Start button closes it (popupMenu.switchAnimator("objective"))
        var objectivePopup = Popup("ObjectivePopup", popupCanvas.transform);
        var objectiveLevel = T("objectiveLevel", objectivePopup.transform);
        var levelText = T("levelText", objectivePopup.transform);
        var objectiveCook = T("objectiveCook", objectivePopup.transform);
        var moveRemainText = T("moveRemainText", objectivePopup.transform);
        var cTargets = B.Obj("objectiveTargets", objectivePopup.transform);
        cTargets.AddComponent<RectTransform>();
        // The objective popup's markers use the same -300/+300 anchors as the top panel's.
        var cStart = B.Obj("c_startingLength", objectivePopup.transform); cStart.AddComponent<RectTransform>().anchoredPosition = new Vector2(-300, 0);
        var cEnd = B.Obj("c_endLength", objectivePopup.transform); cEnd.AddComponent<RectTransform>().anchoredPosition = new Vector2(300, 0);
        Btn("objectiveStartButton", objectivePopup.transform, () => popup.switchAnimator("objective"), "Start");

        // win popup
        var wonPopup = Popup("WinPopup", popupCanvas.transform);
        // This "Canvas" is a plain child object, not a Canvas component; it only groups the win
        // popup's contents.
        var winCanvas = B.Obj("Canvas", wonPopup.transform);
        var winSuccess = T("winSuccess", winCanvas.transform);
        // No reference to these two texts is kept here.
        T("winPopupLevelText", winCanvas.transform);
        T("finalScoreText", winCanvas.transform);
        var coinsEarned = T("coinsEarnedText", winCanvas.transform);
        var wellDone = T("wellDoneText", winCanvas.transform);
        var winCoin = B.Image("winCoinImage", winCanvas.transform);
        var starObjects = new GameObject[3];
        for (int i = 0; i < 3; i++) starObjects[i] = B.Inactive("winStar" + (i + 1), winCanvas.transform);
        // Passing an empty label still creates the child "Text", which is fetched next as
        // popup.winNext; false means next level and true means replay.
        var winNextBtn = Btn("winNextButton", winCanvas.transform, () => popup.wonPopupButton(false), "");
        var winNext = winNextBtn.transform.Find("Text").GetComponent<Text>();
        Btn("winReplayButton", winCanvas.transform, () => popup.wonPopupButton(true), "Replay");

        // out of eggs popup (its Animator is off until shown)
        var outOfEgg = Popup("OutOfEggPopup", popupCanvas.transform, false);
        var outOfEggTitle = T("outOfEggTitle", outOfEgg.transform);
        var outOfEggGetEggs = T("outOfEggGetEggs", outOfEgg.transform);
        var extraBallText = T("extraBallText", outOfEgg.transform);
        var revivalCostText = T("revivalCostText", outOfEgg.transform);
        var outOfEggCoin = T("CurrencyText", outOfEgg.transform);
        // The bool chooses the payment: false buys eggs with coins, true takes the free (video)
        // offer.
        Btn("buyEggsButton", outOfEgg.transform, () => popup.getExtraMoves(false), "Coins");
        var freeEggBtn = Btn("freeEggButton", outOfEgg.transform, () => popup.getExtraMoves(true), "");
        var freeEgg = freeEggBtn.transform.Find("Text").GetComponent<Text>();
        // The looping free-egg animation starts disabled on the button itself.
        var watchVideoAnimator = B.Animator(freeEggBtn.gameObject, "freeEggLoop", 1f);
        watchVideoAnimator.enabled = false;
        // "no thanks": two OnClick calls, close this popup, then the fail (or out-of-hearts) popup
        var giveUp = Btn("outOfEggGiveUpButton", outOfEgg.transform, () => popup.triggerOutOfEggPopup(false), "X");
        // Listeners run in the order they were added, so the popup is closed before
        // delayTriggerFailPopup runs.
        giveUp.onClick.AddListener(popup.delayTriggerFailPopup);

        // fail popup: Canvas/levelText, hearts, Bttn-yellow (retry) with levelUIButton
        var failed = Popup("FailPopup", popupCanvas.transform);
        var failCanvas = B.Obj("Canvas", failed.transform);
        // No reference is kept to this text; popup.levelText is the objective popup's "levelText".
        T("levelText", failCanvas.transform);
        var failedTitle = T("failedTitle", failCanvas.transform);
        var failOops = T("failOopsText", failCanvas.transform);
        var failLostHeart = T("failLostHeartText", failCanvas.transform);
        var extraHeartText = T("extraHeartText", failCanvas.transform);
        var countDownText = T("countDownText", failCanvas.transform);
        var eggArrival = B.Obj("eggArrivalTime", failCanvas.transform);
        var hearts = new GameObject[5];
        // The five hearts, heart1 to heart5, become popup.playerHearts[0..4].
        for (int i = 0; i < 5; i++) hearts[i] = B.Image("heart" + (i + 1), failCanvas.transform).gameObject;
        // The retry button hangs on the popup itself, outside its inner Canvas; levelUIButton gets
        // the button's own Image as heartImage.
        var retryBtn = Btn("Bttn-yellow", failed.transform, popup.triggerRetryButton, "");
        retryBtn.gameObject.AddComponent<levelUIButton>().heartImage = retryBtn.GetComponent<Image>();
        var failedRetry = retryBtn.transform.Find("Text").GetComponent<Text>();
        Btn("failMapButton", failed.transform, () => popup.loadScene("Map"), "Map");

        // out of hearts popup
        var outOfHeart = Popup("OutOfHeartPopup", popupCanvas.transform);
        var ohTitle = T("outOfHeartTitle", outOfHeart.transform);
        var retryCostText = T("retryCostText", outOfHeart.transform);
        var ohCoin = T("outOfHeartCoinText", outOfHeart.transform);
        var ohLevel = T("outOfHeartLevelText", outOfHeart.transform);
        var ohOops = T("outOfHeartOopsText", outOfHeart.transform);
        var ohLost = T("outOfHeartLostHeartText", outOfHeart.transform);
        var ohRanOut = T("outOfHeartRanOutOfHeartsText", outOfHeart.transform);
        var refillBtn = Btn("refillAllHeartsButton", outOfHeart.transform, popup.refillAllHearts, "");
        var ohRefill = refillBtn.transform.Find("Text").GetComponent<Text>();
        var freeHeartParent = B.Obj("freeHeartButton", outOfHeart.transform);
        // The wrapper holding the free-heart video button has an enabled BoxCollider2D; its
        // reference goes to popup.freeHeartButtonParent.
        freeHeartParent.AddComponent<BoxCollider2D>().enabled = true;
        var freeHeartBtn = Btn("freeHeartVideoButton", freeHeartParent.transform, popup.watchVideoGetFreeRetry, "");
        var ohFreeHeart = freeHeartBtn.transform.Find("Text").GetComponent<Text>();
        Btn("outOfHeartMapButton", outOfHeart.transform, () => popup.loadScene("Map"), "Map");

        // power-up tips (levels 3, 5, 7, 8, 9), closed by popupMenu.closeTutorialPopup
        GameObject Tip(string name, params string[] texts)
        {
            // Each tip popup gets one text child per name given, plus a "closeButton" whose label
            // child is "Text". For example, Tip("CrossExplosionTutorialPopup", "chilli") has
            // children "chilli" and "closeButton/Text".
            var go = Popup(name, popupCanvas.transform);
            foreach (var t in texts) T(t, go.transform);
            Btn("closeButton", go.transform, popup.closeTutorialPopup, "");
            return go;
        }
        var deathTrapTip = Tip("DeathTrapTutorialPopup", "stove", "stoveBeware");
        var chiliTip = Tip("CrossExplosionTutorialPopup", "chilli");
        var pumpkinTip = Tip("RoundExplosionTutorialPopup", "pumpkin");
        var babyEggTip = Tip("SplitEggTutorialPopup", "babyEgg");
        var carrotTip = Tip("EnlargeEggTutorialPopup", "carrot");
        // These look-ups depend on the child names passed to Tip, and on the "Text" child that Btn
        // creates even for an empty label.
        Text TipText(GameObject tip, string name) => tip.transform.Find(name).GetComponent<Text>();
        Text CloseText(GameObject tip) => tip.transform.Find("closeButton/Text").GetComponent<Text>();

        // ---------- in-game menu ----------
        var menuObj = B.Obj("InGameMenuManager");
        var menu = menuObj.AddComponent<menuManager>();
        // The pause button sits on the main UI canvas, not on the menu canvas, so it stays visible
        // while MenuCanvas is inactive.
        var menuButton = Btn("MenuButton", canvas.transform, () => menu.triggerLevelMenu(true), "II");
        var menuCanvas = Canvas("MenuCanvas", menuObj.transform, false);
        // The pause menu and the end-game confirmation are both inactive children of the hidden
        // MenuCanvas.
        var inGameMenu = B.Inactive("inGameMenu", menuCanvas.transform);
        // resume: triggerCancel closes the menu (triggerLevelMenu(false)) and applies the Music setting to the level music
        Btn("resumeButton", inGameMenu.transform, menu.triggerCancel, "Resume");
        var musicOn = Btn("musicOnButton", inGameMenu.transform, () => menu.updateMusicButton(true), "Music on").gameObject;
        var musicOff = Btn("musicOffButton", inGameMenu.transform, () => menu.updateMusicButton(true), "Music off").gameObject;
        var sfxOn = Btn("sfxOnButton", inGameMenu.transform, () => menu.updateSfxButton(true), "SFX on").gameObject;
        var sfxOff = Btn("sfxOffButton", inGameMenu.transform, () => menu.updateSfxButton(true), "SFX off").gameObject;
        var restartMenuBtn = Btn("restartButton", inGameMenu.transform, () => menu.leaveScene(true), "Restart").gameObject;
        Btn("homeButton", inGameMenu.transform, () => menu.leaveScene(false), "Map");
        var endGameMenu = B.Inactive("endGameMenu", menuCanvas.transform);
        var areYouSure = T("areYouSureText", endGameMenu.transform);
        var loseLife = T("loseLifeText", endGameMenu.transform);
        // yes is declared first so the lambda can capture the variable; the click runs after the
        // assignment, when it already holds the Button.
        Button yes = null;
        yes = Btn("yesButton", endGameMenu.transform, () => menu.triggerNewScene(yes), "Yes");
        Btn("noButton", endGameMenu.transform, menu.triggerCancel, "No");

        // ---------- music (layered by eggs left) ----------
        // every layer starts muted: AudioController plays them all and unmutes the set for the eggs left
        var music = B.Obj("music");
        var layers = new AudioSource[4];
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i] = music.AddComponent<AudioSource>();
            layers[i].clip = B.Clip(i == 0 ? "LevelMusicBase" : "LevelMusicLayer" + i, 60f);
            layers[i].loop = true;
            layers[i].playOnAwake = false;
            layers[i].mute = true;
        }
        var audio = music.AddComponent<AudioController>();
        audio.targetAudio = layers[0];
        audio.availabledAudio = layers;
        // Each track pairs the base with one layer, for example Track(2) gives {base,
        // LevelMusicLayer2}. The chained assignments give tracks 01 to 03 one shared array; the
        // same holds for 04 to 06 and for 07 to 10.
        AudioSource[] Track(int layer) => new[] { layers[0], layers[layer] };
        audio.track01 = audio.track02 = audio.track03 = Track(1);
        audio.track04 = audio.track05 = audio.track06 = Track(2);
        audio.track07 = audio.track08 = audio.track09 = audio.track10 = Track(3);
        audio.basicSettingsScript = basicSettings;
        // The controller is set to the level-scene mode and given this AudioController;
        // menuManager reaches the music through it as musicScript.
        var musicController = B.Add<MusicController>(music, m => { m.gameScene = MusicController.gameScenes.levelScene; m.audioScript = audio; });

        // ---------- developer panel (03_Level only; developerControls reads it only there) ----------
        if (hasLevelTools)
        {
            var devCanvas = Canvas("DeveloperCanvas");
            var dev = devCanvas.AddComponent<developerControls>();
            var devButton = Btn("devButton", devCanvas.transform, dev.expandButton, "D. Mode");
            var group = B.Obj("devGroupButtons", devCanvas.transform);
            dev.gameManagerObj = gameManager;
            dev.devButton = devButton.gameObject;
            dev.groupButtons = group;
            dev.coinText = T("devCoinText", group.transform);
            dev.levelText = T("devLevelText", group.transform);
            dev.endLeveTimerTextScript = T("devTimerText", group.transform);
            // The developer panel reuses the popup dim background rather than making its own.
            dev.dimBackground = dim.gameObject;
            Btn("devHeartPlus", group.transform, () => dev.addHeart(true), "+Heart");
            Btn("devHeartMinus", group.transform, () => dev.addHeart(false), "-Heart");
            Btn("devSpeedPlus", group.transform, dev.plusGameSpd, "+Spd");
            Btn("devSpeedMinus", group.transform, dev.minusGameSpd, "-Spd");
            Btn("nextLevelButton", group.transform, () => dev.switchLevel(true), ">");
            Btn("previousLevelButton", group.transform, () => dev.switchLevel(false), "<");
            Btn("devRestart", group.transform, dev.restart, "Restart");
            Btn("devMap", group.transform, dev.returnToMap, "Map");
            Btn("devLoadMap", group.transform, dev.loadMapDirectly, "Map!");
            Btn("devLoadLevel", group.transform, dev.loadLevelDirectly, "Level!");
            Btn("devSplash", group.transform, dev.returnToSplash, "Splash");
            Btn("devReset", group.transform, dev.resetAndLoadGame, "Reset");
            Btn("devCoinsPlus", group.transform, dev.addCoins, "+Coins");
            Btn("devCoinsMinus", group.transform, dev.minusCoins, "-Coins");
            Btn("devFps", group.transform, dev.triggerFpsDisplay, "FPS");
            Btn("devUnlockAll", group.transform, dev.unlockAllLevels, "Unlock");
            Btn("devSaveLevel", group.transform, jsonLoader.jsonSave, "Save");   // level editor: JsonLoader.jsonSave
            // n is copied for each pass because the for variable is one shared variable; capturing
            // d directly would make every digit button insert 10, its value after the loop.
            for (int d = 0; d <= 9; d++) { int n = d; Btn("devNum" + n, group.transform, () => dev.insertNumber(n), n.ToString()); }
            Btn("devLoadTyped", group.transform, dev.loadLevel, "Go");
            Btn("devClear", group.transform, dev.clearLevelText, "C");
        }

        // ================= inspector fields =================
        var tempSave = Persistent.TempSave;

        scriptManager.gameStatusScript = gameStatus;
        scriptManager.sceneInfoScript = sceneInfo;
        scriptManager.basicSettingsScript = basicSettings;
        scriptManager.objectiveScript = objective;
        scriptManager.jsonLoaderScript = jsonLoader;
        scriptManager.cannonScript = cannonManager;
        scriptManager.popupMenuObj = popupsObj;
        scriptManager.popupMenuScript = popup;
        scriptManager.tempSaveScript = tempSave;
        scriptManager.ballManagerScript = ballManager;
        scriptManager.prefabManagerScript = prefabManager;
        scriptManager.gameManagerObj = gameManager;
        scriptManager.ScoreManagerScript = scoreManager;
        scriptManager.ingredientManagerScript = ingredientManager;
        scriptManager.menuManagerComponent = menu;
        // This is the same top-target prefab that popupMenu gets as t_targetIngredientPrefab.
        scriptManager.targetIngredientIcon = Resources.Load<GameObject>(Prefabs.TopTargetPath);
        scriptManager.ingredientShadowSprite = Resources.Load<Sprite>("Graphics/ingredientShadow");

        scoreManager.totalScoreText = scoreLabel;

        // Room for five targets, matching the five entries in each array.
        objective.targetName = new GameObject[5];
        objective.targetRemain = new int[5];
        // Three extra eggs are offered both for coins and for free.
        objective.extraMovesViaCoins = 3;
        objective.extraMovesForFree = 3;
        objective.scoreRequiredText = scoreRequiredText;
        objective.currentScoreText = scoreLabel;
        objective.starImages = starImages;
        objective.starAnimators = starAnimators;
        objectiveTextIcon.topPanelIconsObj = topIcons;

        ingredientManager.spawnTime = 1.5f;

        ballManager.eggImpactParticle = Resources.Load<GameObject>(Prefabs.ImpactParticlePath);
        // A new material named "eggParticle" is created here for the egg particles.
        ballManager.particleMat = new Material { name = "eggParticle" };
        ballManager.basicSplashAnimation.Add(Resources.Load<GameObject>(Prefabs.SplashPath));
        // The default ball is the prefab named after the first skin; the same object becomes
        // cannonAimer.ballPrefab below.
        ballManager.defaultBall = Resources.Load<GameObject>("Prefabs/02_Level/BallPrefabs/" + Persistent.SkinNames[0]);
        ballManager.scriptManagerScript = scriptManager;
        ballManager.collectorManagerScript = collectorManager;
        ballManager.objectiveScript = objective;
        ballManager.sceneInfoScript = sceneInfo;
        // i runs from 1 to 8 and reads SoundNames[i - 1], so comboSounds[0..7] are the first eight
        // sound names, each 0.3 s long.
        for (int i = 1; i <= 8; i++) ballManager.comboSounds.Add(B.Clip(Persistent.SoundNames[i - 1], 0.3f));

        prefabManager.ballCollision = Resources.Load<GameObject>(Prefabs.BallCollisionPath);
        prefabManager.crossExplosion = Resources.Load<GameObject>(Prefabs.ChiliPath);
        prefabManager.circularExplosion = Resources.Load<GameObject>(Prefabs.CircularExplosionPath);
        prefabManager.ingredientRipple = Resources.Load<GameObject>(Prefabs.RipplePath);
        prefabManager.ingredientColorlessRipple = Resources.Load<GameObject>(Prefabs.ColorlessRipplePath);

        cannonManager.cameraObject = cam.gameObject;
        cannonManager.ballSpawner = ballSpawner;
        cannonManager.ballRemainBubble = bubble.gameObject;
        cannonManager.shotsRemainText = shotsRemainText;
        cannonManager.aimer = aimer;
        cannonManager.eggWhiteAnime = eggWhite;
        cannonManager.smokeObj = smoke;
        cannonManager.gameManagerObj = gameManager;
        // The controller is taken from the egg-white Animator built earlier, which is why that
        // Animator had to exist before this line.
        cannonManager.eggWhiteAnimator = eggWhite.GetComponent<Animator>().runtimeAnimatorController;
        cannonShoot.smokeObjPos = smoke;
        cannonMovement.cannonAimerScript = cannonAimer;
        cannonAimer.TrajectoryPointPrefab = Resources.Load<GameObject>(Prefabs.DotPath);
        cannonAimer.ballPrefab = ballManager.defaultBall;
        cannonAimer.aimerObj = aimer;

        collectorManager.scriptManagerScript = scriptManager;
        collectorManager.ballManagerScript = ballManager;
        collectorManager.popupMenuScript = popup;

        // The top panel is handed to popupMenu as its woodenPanel.
        popup.woodenPanel = topPanel;
        popup.objectivePopup = objectivePopup;
        popup.c_targetIngredientPrefab = Resources.Load<GameObject>(Prefabs.CentralTargetPath);
        popup.c_objectivesParent = cTargets;
        popup.c_startingLength = cStart;
        popup.c_endLength = cEnd;
        popup.t_targetIngredientPrefab = Resources.Load<GameObject>(Prefabs.TopTargetPath);
        popup.t_objectivesParent = topIcons;
        popup.t_startingLength = tStart;
        popup.t_endLength = tEnd;
        popup.wonPopup = wonPopup;
        popup.outOfEggPopup = outOfEgg;
        popup.failedPopup = failed;
        popup.freeEgg = freeEgg;
        popup.outOfHeartPopupUp = outOfHeart;
        popup.crossExplosionTutorialPopup = chiliTip;
        popup.deathTrapTutorialPopup = deathTrapTip;
        popup.enlargeEggTutorialPopup = carrotTip;
        popup.roundExplosionTutorialPopup = pumpkinTip;
        popup.splitEggTutorialPopup = babyEggTip;
        popup.playerHearts = hearts;
        popup.starObjects = starObjects;
        popup.basicSettingsScript = basicSettings;
        popup.objectiveScript = objective;
        popup.scriptManagerScript = scriptManager;
        popup.tempSaveScript = tempSave;
        popup.dimBackgroundImage = dim;
        popup.dimBackgroundAnimator = dimAnimator;
        // The list holds both the free-heart video button and its label text.
        popup.freeHeartButtonObj = new List<GameObject> { freeHeartBtn.gameObject, ohFreeHeart.gameObject };
        popup.freeHeartButtonDisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        popup.objectiveLevel = objectiveLevel;
        popup.objectiveCook = objectiveCook;
        popup.levelText = levelText;
        popup.moveRemainText = moveRemainText;
        popup.winSuccess = winSuccess;
        popup.winNext = winNext;
        popup.coinsEarnedText = coinsEarned;
        popup.wellDoneText = wellDone;
        popup.winCoinImage = winCoin;
        popup.outOfEggTitle = outOfEggTitle;
        popup.outOfEggGetEggs = outOfEggGetEggs;
        popup.extraBallText = extraBallText;
        popup.revivalCostText = revivalCostText;
        popup.watchVideoAnimator = watchVideoAnimator;
        popup.outOfEggCoinText = outOfEggCoin;
        popup.failedTitle = failedTitle;
        popup.failedRetry = failedRetry;
        popup.countDownText = countDownText;
        popup.eggArrivalTimeObj = eggArrival;
        popup.extraHeartText = extraHeartText;
        popup.failOopsText = failOops;
        popup.failLostHeartText = failLostHeart;
        popup.outOfHeartTitle = ohTitle;
        popup.retryCostText = retryCostText;
        popup.freeHeartButtonParent = freeHeartParent;
        popup.outOfHeartCoinText = ohCoin;
        popup.outOfHeartLevelText = ohLevel;
        popup.outOfHeartOopsText = ohOops;
        popup.outOfHeartLostHeartText = ohLost;
        popup.outOfHeartRanOutOfHeartsText = ohRanOut;
        popup.outOfHeartFreeHeart = ohFreeHeart;
        popup.outOfHeartRefillAllText = ohRefill;
        // Each of these controllers holds one 0.5 s clip of the same name.
        popup.popupMoveUp = new RuntimeAnimatorController("popupMoveUp", new AnimationClip("popupMoveUp", 0.5f));
        popup.popupMoveDown = new RuntimeAnimatorController("popupMoveDown", new AnimationClip("popupMoveDown", 0.5f));
        popup.objectiveTextIconScript = objectiveTextIcon;
        popup.adManagerScript = adManager;
        // [HideInInspector] values held by the scene file: 3 extra eggs for 10 coins, all hearts for 18 (the map's refill price),
        // the star text at once when the level is won, the fail message after 1 s
        popup.revivalCost = 10;
        popup.retryCost = 18;
        popup.delayedWinMsgS = 0f;
        popup.delayedFailMsgS = 1f;
        popup.storePagePrefab = Resources.Load<GameObject>(Prefabs.StorePagePath);
        // The tip texts and close labels are fetched by name through the TipText and CloseText
        // helpers defined with the tips.
        popup.stove = TipText(deathTrapTip, "stove");
        popup.stoveBeware = TipText(deathTrapTip, "stoveBeware");
        popup.stoveClose = CloseText(deathTrapTip);
        popup.chilli = TipText(chiliTip, "chilli");
        popup.chilliClose = CloseText(chiliTip);
        popup.pumpkin = TipText(pumpkinTip, "pumpkin");
        popup.pumpkinClose = CloseText(pumpkinTip);
        popup.babyEgg = TipText(babyEggTip, "babyEgg");
        popup.babyEggClose = CloseText(babyEggTip);
        popup.carrot = TipText(carrotTip, "carrot");
        popup.carrotClose = CloseText(carrotTip);

        menu.inGameMenu = inGameMenu;
        menu.endGameMenu = endGameMenu;
        menu.menuButton = menuButton.gameObject;
        menu.musicOnButton = musicOn;
        menu.musicOffButton = musicOff;
        menu.sfxOnButton = sfxOn;
        menu.sfxOffButton = sfxOff;
        // The menu's Restart button serves as the menu's retryButton.
        menu.retryButton = restartMenuBtn;
        menu.yesButton = yes.gameObject;
        menu.coverObj = dim.gameObject;
        menu.dimBackgroundAniamtor = dimAnimator;
        menu.dimBackgroundImage = dim;
        menu.cannonObj = cannon;
        menu.scriptManagerScript = scriptManager;
        menu.musicScript = musicController;
        menu.sfxScript = sfx;
        menu.audioObj = music;
        menu.cameraShakeScript = shake;
        menu.menuCanvas = menuCanvas.GetComponent<Canvas>();
        menu.basicSettingsComponent = basicSettings;
        // Each list gets the single text of this scene's confirmation panel.
        menu.areYouSureTextList.Add(areYouSure);
        menu.loseLifeTextList.Add(loseLife);

        // Only these six objects are exposed to the caller; everything else stays reachable
        // through the scripts wired above.
        refs.canvas = canvas;
        refs.topPanelIcons = topIcons;
        refs.objective = objective;
        refs.ingredientManager = ingredientManager;
        refs.textAnime = textAnime;
        refs.objectiveTextIcon = objectiveTextIcon;
        return refs;
    }
}
