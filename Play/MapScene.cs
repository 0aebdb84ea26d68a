/*
 * Builds the 02_Map scene in code and then wires every cross-reference its scripts expect to find
 * already filled in the inspector. The work runs in a fixed order: camera and persistent sound, a
 * shared manager object, the scrolling map with one anchor per available level, the HUD, the
 * ButtonsManager pages, each popup, the tutorial, and finally the mapButtons and mapUI fields. The
 * popup components are declared as null locals before the HUD is built, so that button lambdas can
 * capture them before they exist. Those lambdas read the variables only when clicked, after Build
 * has assigned them. Small helpers make the image-backed UI objects, the standard Animator pairs,
 * and the sprite lookups.
 */
using System.Collections.Generic;
using ALRATO.Handlers;
using InGamePurchase;
using UnityEngine;
using UnityEngine.UI;
using B = global::Build;

/// <summary>
/// Lays out 02_Map as its scene file would hold it: the objects the map's scripts find by name, their inspector
/// fields, the Animator clips they play or index, and each Button's OnClick. Blank art, no decoration beyond
/// what a script reads.
/// Buttons a player clicks (Play's `click NAME`): level buttons "Button 1".. (made by mapUI); HUD "HeartsBtn",
/// "StoreBtn", "MenuBtn"; notice buttons "GiftBoxBtn", "EggGiftBtn", "DailyGiftBtn", "EventGiftBtn",
/// "CharacterBtn", "GalleryBtn", "AchievementBtn"; map info "CookButton",
/// "MapInfoClose", difficulty page "CookEasy", "CookNormal", "CookHard", "DifficultyClose"; menu "MusicOn"/"MusicOff",
/// "SfxOn"/"SfxOff", "VibrationOn"/"VibrationOff", "CreditsBtn", "MenuClose"; "CreditsClose"; store "BuySmall",
/// "BuyMedium", "BuyLarge", "BuyExtraLarge", "RemoveAds", "StoreClose"; hearts popup "RefillAll", "FreeHeart",
/// "RefillHeartClose"; gift popup "GiftOpen", "GiftExtraGift", "GiftSelect", "GiftClose"; daily gift
/// "ClaimDailyGift", "DailyGiftClose"; event gift "EventOpen", "EventSelect", "EventWantMore", "EventClose";
/// characters "CharacterSelect", "CharacterClose"; achievements "ClaimButton" (per row), "AchievementClose";
/// gallery "GalleryImage", "GalleryClose"; review "ReviewRate", "ReviewLater"; starter pack "SpecialPackClose".
/// </summary>
public static class MapScene
{
    /// <summary>
    /// The one mid-gray (0.5 on each channel, opaque) handed to every popup's inactive, dimmed or
    /// gray colour field, so disabled buttons look the same across the store, hearts, gift, daily
    /// and event popups.
    /// </summary>
    static readonly Color Gray = new Color(0.5f, 0.5f, 0.5f, 1f);

    const float FadeTime = 0.35f;      // map_background_fade_in / _out
    const float SlideTime = 0.5f;      // panel slides, menu and store enter/quit

    /// <summary>
    /// Builds everything in one pass with no return value. The scene's scripts are handed their
    /// references through fields rather than by searching at run time, except for the
    /// playerProgression lookup near the end.
    /// </summary>
    public static void Build()
    {
        // Runs first so the persistent objects exist before SfxController is fetched just below
        // and handed to most popups.
        Persistent.Ensure();

        // ---------------- camera, sound ----------------
        B.Camera(5f);

        // A single SFX controller shared by the menu, store, daily gift, character, achievement,
        // gallery, review and starter-pack popups, and by mapUI.
        var sfx = Persistent.SfxController();

        // ---------------- managers ----------------
        // AppManager first: a new player's PlayerPrefs are written in its Awake, before anything reads them
        var managers = B.Obj("Managers");
        // All six manager components live on the one "Managers" object; AppManager is added first,
        // as the comment above requires.
        managers.AddComponent<AppManager>();
        // Kept in a local because mapUI.playerManagerScript is set to it at the end of Build.
        var player = managers.AddComponent<playerManager>();
        managers.AddComponent<TimerManager>();
        managers.AddComponent<dailyRewardTimer>();
        managers.AddComponent<JsonAchievement>();
        managers.AddComponent<AdManager>();

        // The purchaser gets its own object; only StorePopup.iapComponent references it.
        var purchaser = B.Obj("IAP").AddComponent<Purchaser>();

        var musicGo = B.Obj("MusicController");
        var musicSource = musicGo.AddComponent<AudioSource>();
        // A 60-second looping clip stands in for the map music; MusicController is told it plays
        // in the map scene.
        musicSource.clip = B.Clip("MapMusic", 60f);
        musicSource.loop = true;
        var music = musicGo.AddComponent<MusicController>();
        music.gameScene = MusicController.gameScenes.mapScene;

        // ---------------- the scrolling map ----------------
        var mapGo = B.Obj("Map");
        // mapUI and FSScrollController share the "Map" object. The scroll controller and
        // MenuPageScipt are linked back to it right away, before any popup is built.
        var map = mapGo.AddComponent<mapUI>();
        var scroll = mapGo.AddComponent<FSScrollController>();
        scroll.mapScript = map;
        mapGo.AddComponent<MenuPageScipt>().scrollController = scroll;

        // one anchor per level shipped (LevelData/Level_1, Level_2, ...), zig-zagging up the map
        var levelParent = B.Obj("LevelButtons", mapGo.transform);
        // The level count is read once, in the for-initializer. Anchors alternate sides and climb
        // 3 units each: Level_1 at (-1.5, 0), Level_2 at (1.5, 3), Level_3 at (-1.5, 6). A count
        // of 0 leaves LevelButtons empty.
        for (int i = 1, levels = AppManager.countAvailableLevels(); i <= levels; i++)
            B.Obj("Level_" + i, levelParent.transform, i % 2 == 1 ? -1.5f : 1.5f, (i - 1) * 3f);
        // The character icon is a child of the map, so it scrolls with the level anchors. mapUI
        // receives it as characterIcon.
        var characterIcon = Ui("characterIcon", mapGo.transform);

        // a decoration that slides sideways (up to 2 units) once the map has scrolled 9 units up; MapObjSlide
        // clamps endPos at startPos - maxOffSet, so the offset is given negative
        var decoration = B.Obj("MapDecoration", null, 2.5f, 9f);
        // The decoration has no parent (null), so it sits in world space at (2.5, 9) rather than
        // under the map.
        decoration.AddComponent<SpriteRenderer>();
        var slide = decoration.AddComponent<MapObjSlide>();
        slide.TriggerMapPosY = 9f;
        slide.maxOffSet = -2f;

        var controllerGo = B.Obj("MapSceneController");
        // The controller's scaleControllerObj is its own object, which also carries
        // mapSceneReScalePos, so both scale scripts sit together.
        var controller = controllerGo.AddComponent<mapSceneScriptController>();
        var rescale = controllerGo.AddComponent<mapSceneReScalePos>();
        controller.mapObj = mapGo;
        controller.scaleControllerObj = controllerGo;
        rescale.scrollController = scroll;

        // ---------------- HUD ----------------
        var hud = B.Obj("MapCanvas");
        hud.AddComponent<Canvas>();
        // The currency text starts at "0" until mapUI, which gets it as currencyText, writes the
        // real value.
        var currencyText = B.Text("currencyText", hud.transform, "0");
        var hearts = Ui("Hearts", hud.transform);
        var heartIcons = new List<Image>();
        // Five heart images, heart1 to heart5, kept in that order in heartIcons. mapUI.heartsIcons
        // receives the list as is.
        for (int i = 1; i <= 5; i++) heartIcons.Add(B.Image("heart" + i, hearts.transform));
        var extraHeartText = B.Text("extraHeartText", hearts.transform);
        var woodenIndicator = Ui("WoodenIndicator", hud.transform);

        // These eight locals are captured by the button lambdas below before any of them is
        // assigned. A click reads whatever the variable holds at that moment, which is the live
        // component once Build has finished.
        mapButtons buttons = null;
        mapSceneGiftPopup gift = null;
        mapSceneDailyGiftPopup dailyPopup = null;
        mapSceneEventGiftPopup eventPopup = null;
        mapSceneCharacterSelectionPopup characterPopup = null;
        mapSceneGalleryPopup gallery = null;
        mapSceneAchievementPopup achievementPopup = null;
        MapScene_Tutorial tutorial = null;

        // `buttons` is still null here; it is assigned a few lines down, and these lambdas only
        // dereference it when clicked.
        B.Button("HeartsBtn", hud.transform, () => buttons.refillHeartPopup());
        B.Button("StoreBtn", hud.transform, () => buttons.storeButton());
        B.Button("MenuBtn", hud.transform, () => buttons.menuButton());

        var notice = Ui("NoticeButtons", hud.transform);
        var noticeCanvas = notice.AddComponent<Canvas>();
        // The click first opens the free-gift popup, then tells the tutorial the gift box was
        // pressed, so tutorial state advances on every click.
        var giftBoxBtn = B.Button("GiftBoxBtn", notice.transform, () => { gift.showFreeGiftPopup(false); tutorial.triggerGiftBoxButton(); });
        var giftBoxMark = Ui("GiftBoxExclamation", giftBoxBtn.transform, false);
        var giftBoxTimer = B.Text("GiftBoxTimer", giftBoxBtn.transform);
        var eggGiftBtn = B.Button("EggGiftBtn", notice.transform, () => { gift.showPremiumGiftPopup(); tutorial.triggerEggGiftButton(); });
        var eggGiftMark = Ui("EggGiftExclamation", eggGiftBtn.transform, false);
        var dailyBtn = B.Button("DailyGiftBtn", notice.transform, () => dailyPopup.triggerPopup(true));
        var dailyEffect = B.Obj("DailyGiftEffect", dailyBtn.transform);
        // The daily button's glow is a separate child whose Animator holds the effect clip and an
        // "Empty" clip. The daily popup receives it as buttonEffectAnimator.
        var dailyEffectAnim = B.Animator(dailyEffect, "dailyGiftButtonAnime", 1f, "Empty", 0.1f);
        var eventBtn = B.Button("EventGiftBtn", notice.transform, () => eventPopup.activatePopup());
        var eventMark = Ui("EventGiftExclamation", eventBtn.transform, false);   // child 0 (mapSceneEventGiftPopup)
        // the character page is on in the scene: EnableCharacterPage, which mapSceneGiftPopup.spawnGift writes when the
        // first egg gift is bought, is read nowhere, so a player who bought one before could not reach it otherwise
        var characterBtn = B.Button("CharacterBtn", notice.transform, () => { characterPopup.enablePopup(); tutorial.triggerCharacterSelectionButton(); });
        var galleryBtn = B.Button("GalleryBtn", notice.transform, () => gallery.enablePopup());
        var achievementBtn = B.Button("AchievementBtn", notice.transform, () => achievementPopup.enablePopup());
        var badge = B.Image("AchievementBadge", achievementBtn.transform);

        // ---------------- ButtonsManager: map info, difficulty, menu, credits, store ----------------
        var buttonsGo = B.Obj("ButtonsManager");
        // This assignment fills the variable the HUD lambdas above captured.
        buttons = buttonsGo.AddComponent<mapButtons>();
        buttons.enableLoseHeart = true;   // Cook takes a heart; the fail popup and the win refund expect it
        // JsonLoader sits on the same object as mapButtons and is handed to it as jsonLoaderScript
        // in the final wiring.
        var loader = buttonsGo.AddComponent<JsonLoader>();

        var infoCanvas = B.Obj("MapInfoCanvas", buttonsGo.transform);
        infoCanvas.AddComponent<Canvas>();
        var infoDim = B.Image("MapInfoDim", infoCanvas.transform);
        // The map info dim starts as a disabled Image under an active canvas. mapButtons gets both
        // the Image and its fade Animator to show it.
        infoDim.enabled = false;
        var infoDimAnim = Fade(infoDim.gameObject);
        // The info container starts inactive; mapUI receives it as mapInfoPopup and mapButtons as
        // MapInfoContainer.
        var infoContainer = Ui("MapInfoContainer", infoCanvas.transform, false);
        var levelLabel = B.Text("mapInfoLevel", infoContainer.transform);
        var levelNumber = B.Text("mapInfoLevelText", infoContainer.transform);
        var objectives = Ui("MapInfoObjSpritesTexts", infoContainer.transform);
        var startLength = Ui("MapInfoStartLength", objectives.transform);
        // The start and end length markers sit 350 units either side of the objectives row's
        // centre.
        startLength.GetComponent<RectTransform>().anchoredPosition = new Vector2(-350, 0);
        var endLength = Ui("MapInfoEndLength", objectives.transform);
        endLength.GetComponent<RectTransform>().anchoredPosition = new Vector2(350, 0);
        // Five ingredient slots. Each slot is appended to SpritesTexts and ingredientObj, and its
        // image and text to ingredientImage and ingredientText. Slot k therefore sits at index k-1
        // in all four lists; slot 3 is index 2 everywhere.
        for (int k = 1; k <= 5; k++)
        {
            var slot = Ui("ingredient" + k, objectives.transform);
            buttons.SpritesTexts.Add(slot);
            buttons.ingredientObj.Add(slot);
            buttons.ingredientImage.Add(B.Image("ingredientImage", slot.transform));
            buttons.ingredientText.Add(B.Text("ingredientText", slot.transform));
        }
        // The info page's Cook button always passes "easy". The three difficulty choices live on
        // the separate DifficultySelectionPage below, which mapButtons receives as
        // DifficultySelectionPage.
        var cookButton = B.Button("CookButton", infoContainer.transform, () => buttons.mapInfoCookButton("easy"));
        var cookText = B.Text("cookText", cookButton.transform);
        B.Button("MapInfoClose", infoContainer.transform, () => buttons.mapInfoCloseButton());

        // The difficulty page starts hidden and shares the info canvas and its dim.
        var difficultyPage = Ui("DifficultySelectionPage", infoCanvas.transform, false);
        B.Button("CookEasy", difficultyPage.transform, () => buttons.mapInfoCookButton("easy"), "easy");
        B.Button("CookNormal", difficultyPage.transform, () => buttons.mapInfoCookButton("normal"), "normal");
        B.Button("CookHard", difficultyPage.transform, () => buttons.mapInfoCookButton("hard"), "hard");
        B.Button("DifficultyClose", difficultyPage.transform, () => buttons.mapInfoCloseButton());

        // menu (mapButtons.deactivateButton knows it as "MenuContainer")
        var menuCanvas = B.Obj("MenuCanvas", buttonsGo.transform);
        menuCanvas.AddComponent<Canvas>();
        var menuPopup = menuCanvas.AddComponent<mapSceneMenuPopup>();
        // The menu canvas is deactivated before its children are added, so the whole menu stays
        // hidden until mapButtons, which gets menuCanvas, turns it on.
        menuCanvas.SetActive(false);
        var menuContainer = Ui("MenuContainer", menuCanvas.transform);
        var menuAnim = B.Animator(menuContainer, "MenuEnter", SlideTime, "MenuQuit", SlideTime);
        var menuBase = Ui("MenuBaseBg", menuContainer.transform);
        // Each On/Off pair calls one shared handler (musicButton, sfxButton or vibrationButton).
        // mapSceneMenuPopup holds both objects of each pair.
        menuPopup.musicOnButton = B.Button("MusicOn", menuContainer.transform, () => menuPopup.musicButton()).gameObject;
        menuPopup.musicOffButton = B.Button("MusicOff", menuContainer.transform, () => menuPopup.musicButton()).gameObject;
        menuPopup.sfxOnButton = B.Button("SfxOn", menuContainer.transform, () => menuPopup.sfxButton()).gameObject;
        menuPopup.sfxOffButton = B.Button("SfxOff", menuContainer.transform, () => menuPopup.sfxButton()).gameObject;
        menuPopup.vibrationOnButton = B.Button("VibrationOn", menuContainer.transform, () => menuPopup.vibrationButton()).gameObject;
        menuPopup.vibrationOffButton = B.Button("VibrationOff", menuContainer.transform, () => menuPopup.vibrationButton()).gameObject;
        // Credits opens through mapButtons.creditPage(true) and closes with creditPage(false), not
        // through the menu popup.
        B.Button("CreditsBtn", menuContainer.transform, () => buttons.creditPage(true));
        B.Button("MenuClose", menuContainer.transform, () => buttons.menuButton());
        menuPopup.musicScript = music;
        menuPopup.sfxScript = sfx;

        // credits
        var credits = B.Obj("CreditsPage", buttonsGo.transform);
        credits.AddComponent<Canvas>();
        // Credits reuses the menu's MenuEnter/MenuQuit slide clips, at the same 0.5 s length.
        credits.SetActive(false);
        var creditsDim = B.Image("CreditsDim", credits.transform);
        var creditsDimAnim = Fade(creditsDim.gameObject);
        var creditsContainer = Ui("CreditsContainer", credits.transform);
        var creditsAnim = B.Animator(creditsContainer, "MenuEnter", SlideTime, "MenuQuit", SlideTime);
        var creditsBase = Ui("CreditsBaseBg", creditsContainer.transform);
        B.Text("creditsText", creditsContainer.transform, "Eggventure");
        B.Button("CreditsClose", creditsContainer.transform, () => buttons.creditPage(false));

        // store (StorePopup finds its child "StoreContainer"; mapButtons.deactivateButton knows it by that name)
        var storeCanvas = B.Obj("StoreCanvas", buttonsGo.transform);
        storeCanvas.AddComponent<Canvas>();
        var store = storeCanvas.AddComponent<StorePopup>();
        // Like the menu, the store canvas is hidden before its contents are built; its dim and
        // slide animators go to both StorePopup and mapButtons.
        storeCanvas.SetActive(false);
        var storeDim = B.Image("StoreDim", storeCanvas.transform);
        var storeDimAnim = Fade(storeDim.gameObject);
        var storeContainer = Ui("StoreContainer", storeCanvas.transform);
        var storeAnim = B.Animator(storeContainer, "StoreEnter", SlideTime, "StoreQuit", SlideTime);
        var storeBase = Ui("StoreBaseBg", storeContainer.transform);
        // None of the pack button names in the class summary (BuySmall to BuyExtraLarge) are
        // created in this method. This call hands Prefabs.StorePacks the StorePopup and the
        // container to fill.
        Prefabs.StorePacks(store, storeContainer.transform);
        // Created without an OnClick handler; the StorePopup gets the Button itself and the
        // "price" text under it.
        store.removeAdsButton = B.Button("RemoveAds", storeContainer.transform);
        store.removeAdsButtonText = B.Text("price", store.removeAdsButton.transform);
        B.Button("StoreClose", storeContainer.transform, () => buttons.storeButton());
        // ScreenBlock is parented to the canvas, not the sliding container, so it covers the whole
        // store; it starts inactive.
        store.screenBlockObj = Ui("ScreenBlock", storeCanvas.transform, false);
        store.purchaseFeedback = Ui("PurchaseFeedback", storeContainer.transform);
        // Both feedback panels share one 0.3 s scale-up/scale-down pair from FeedbackAnimator,
        // stored in the fields as they are spelled.
        store.purchaseFeebbackAnimator = FeedbackAnimator(store.purchaseFeedback);
        store.coinsPurchased = B.Text("coinsPurchased", store.purchaseFeedback.transform);
        store.eventGiftFeedback = Ui("EventGiftFeedback", storeContainer.transform);
        store.eventGiftFeebbackAnimator = FeedbackAnimator(store.eventGiftFeedback);
        store.evetGiftObtained = B.Text("eventGiftObtained", store.eventGiftFeedback.transform);
        store.activeColor = Color.white;
        store.inactiveColor = Gray;
        store.mapscript = map;
        store.sfxScript = sfx;
        store.storeAnimator = storeAnim;
        store.iapComponent = purchaser;

        // ---------------- popups ----------------
        // out of hearts (mapButtons.deactivateButton knows it as "C_RefillHeart")
        var refillGo = B.Obj("C_RefillHeart");
        refillGo.AddComponent<Canvas>();
        var refill = refillGo.AddComponent<RefillHeartPopup>();
        refillGo.SetActive(false);
        var refillDim = B.Image("RefillHeartDim", refillGo.transform);
        refill.imageComponent = refillDim;
        refill.animatorComponent = Fade(refillDim.gameObject);
        // Each "ran out" heart gets its own Animator with a single 1-second clip.
        refill.heart1AnimatorComponent = B.Animator(Ui("ranOutHeart1", refillGo.transform), "ran out of heart", 1f);
        refill.heart2AnimatorComponent = B.Animator(Ui("ranOutHeart2", refillGo.transform), "ran out of heart", 1f);
        refill.ranOutOfHeartText = B.Text("ranOutOfHeartText", refillGo.transform);
        refill.timeText = B.Text("timeText", refillGo.transform);
        var refillAll = B.Button("RefillAll", refillGo.transform, () => refill.purchaseRefillAllHearts());
        refill.fillAllText = B.Text("fillAllText", refillAll.transform);
        refill.refillHeartsPriceText = B.Text("priceText", refillAll.transform);
        var freeHeart = B.Button("FreeHeart", refillGo.transform, () => refill.getHeartViaAd());
        refill.freeHeartText = B.Text("freeHeartText", freeHeart.transform);
        // Only the FreeHeart button's Image goes into freeHeartButtonImages; the RefillAll
        // button's image is not in that list.
        refill.freeHeartButtonImages.Add(freeHeart.GetComponent<Image>());
        B.Button("RefillHeartClose", refillGo.transform, () => refill.triggerPopup(false));
        refill.mapUIComponent = map;
        refill.defaultColor = Color.white;
        refill.dimmedColor = Gray;

        // free gift box and egg gift (runs its timer every frame, so it stays active)
        var giftGo = B.Obj("GiftPopup");
        // The gift canvas is kept so the tutorial can take it as giftCanvas. The gift object
        // itself is never deactivated; its visible parts below start inactive one by one.
        var giftCanvas = giftGo.AddComponent<Canvas>();
        // Assigning `gift` here is what the GiftBoxBtn and EggGiftBtn lambdas built earlier will
        // read when clicked.
        gift = giftGo.AddComponent<mapSceneGiftPopup>();
        gift.background = Ui("GiftBackground", giftGo.transform, false);
        var giftPanel = B.Image("GiftPanel", giftGo.transform);
        // The panel Image starts disabled. Its Animator is shared: the tutorial receives it as
        // giftPageBgAnimator.
        giftPanel.enabled = false;
        // its fade is shorter than the 0.28 s after which an egg gift bought without coins opens the store: the popup
        // counts as closed (numOfPopupEnabled = 0) only once the fade is over, and the store opens only then
        var giftPanelAnim = B.Animator(giftPanel.gameObject, "map_background_fade_in", 0.25f, "map_background_fade_out", 0.25f);
        gift.giftPanel = giftPanel.gameObject;
        gift.giftBox = Ui("GiftBoxItem", giftGo.transform, false);
        B.Animator(gift.giftBox, "Box-motion", 2f);
        gift.giftEgg = Ui("GiftEggItem", giftGo.transform, false);
        B.Animator(gift.giftEgg, "gift-open", 3f);   // the skin's speech is written 2 s in, before the box opens (clip - 0.5 s)
        gift.giftGrow = Ui("GiftGrow", giftGo.transform, false);
        gift.giftCoin = Ui("GiftCoin", giftGo.transform, false);
        gift.giftHeart = Ui("GiftHeart", giftGo.transform, false);
        gift.giftCharacter = Ui("GiftCharacter", giftGo.transform, false);
        gift.giftPriceTag = Ui("GiftPriceTag", giftGo.transform, false);
        gift.giftPriceText = B.Text("GiftPriceText", gift.giftPriceTag.transform);
        gift.giftSpeechBox = Ui("GiftSpeechBox", giftGo.transform, false);
        B.Text("speechText", gift.giftSpeechBox.transform);
        gift.giftTimerText = B.Text("GiftTimerText", giftGo.transform);
        // The countdown text is built active and then hidden, so the popup decides when to show
        // it.
        gift.giftTimerText.gameObject.SetActive(false);
        var giftOpen = B.Button("GiftOpen", giftGo.transform, () => gift.openGift(false));
        gift.giftOpen = giftOpen.gameObject;
        // Each button's label is a child named "Text"; the popup gets the Text component for each
        // one.
        gift.open = B.Text("Text", giftOpen.transform);
        var giftExtra = B.Button("GiftExtraGift", giftGo.transform, () => gift.triggerVideo());
        gift.giftExtraGift = giftExtra.gameObject;
        gift.extraGift = B.Text("Text", giftExtra.transform);
        // Select closes the popup, then advances the tutorial's egg-gift select step.
        var giftSelect = B.Button("GiftSelect", giftGo.transform, () => { gift.disablePopup(); tutorial.triggerEggGiftSelectButton(); });
        gift.giftSelect = giftSelect.gameObject;
        gift.select = B.Text("Text", giftSelect.transform);
        // Close completes both the gift box and egg gift tutorials, in that order, after closing
        // the popup.
        var giftClose = B.Button("GiftClose", giftGo.transform, () => { gift.disablePopup(); tutorial.completedGiftBoxTutorial(); tutorial.completedEggGiftTutorial(); });
        gift.giftClose = giftClose.gameObject;
        // All four action buttons start hidden; the gift popup shows the ones that fit its current
        // stage.
        foreach (var go in new[] { gift.giftOpen, gift.giftExtraGift, gift.giftSelect, gift.giftClose }) go.SetActive(false);
        // The popup drives HUD objects built earlier: the gift box timer text and both exclamation
        // marks.
        gift.notificationTimeText = giftBoxTimer;
        gift.giftBoxExclamationMark = giftBoxMark;
        gift.giftEggExclamationMark = eggGiftMark;
        // Both of the popup's map fields receive the same mapUI instance.
        gift.mapScript = map;
        gift.mapUiScript = map;
        gift.giftCycleInMinutes = new List<float> { 10f, 30f, 60f, 120f, 240f };
        gift.defaultColor = Color.white;
        gift.grayColor = Gray;
        // Each call to Skins builds a new array, so the gift and event popups hold separate arrays
        // with the same sprites.
        gift.drawableSkins = Skins();

        // reward pop-up animation (daily gift, achievements)
        var rewardGo = B.Obj("RewardAnimation");
        rewardGo.AddComponent<Canvas>();
        var rewardAnim = rewardGo.AddComponent<mapSceneRewardAnimation>();
        rewardAnim.rewardObj = Ui("RewardDisplay", rewardGo.transform, false);
        // The reward display's single 1.5 s scale-up clip is shared by daily gift and achievement
        // rewards, since both get this mapSceneRewardAnimation.
        B.Animator(rewardAnim.rewardObj, "reward_scale_up", 1.5f);
        rewardAnim.rewardIcon = B.Image("RewardIcon", rewardAnim.rewardObj.transform);
        rewardAnim.rewardAmountText = B.Text("RewardAmount", rewardAnim.rewardObj.transform);
        rewardAnim.heartSprite = Sprite("Heart");
        rewardAnim.coinSprite = Sprite("Coin");
        rewardAnim.basketSprite = Sprite("Basket");

        // daily gift, 7-day calendar
        var dailyGo = B.Obj("DailyGiftPopup");
        dailyGo.AddComponent<Canvas>();
        dailyPopup = dailyGo.AddComponent<mapSceneDailyGiftPopup>();
        // The daily popup starts hidden; the HUD's DailyGiftBtn reopens it through
        // triggerPopup(true).
        dailyGo.SetActive(false);
        var dailyDim = B.Image("DailyGiftDim", dailyGo.transform);
        dailyPopup.dimBackgroundAnimator = Fade(dailyDim.gameObject);
        // Seven day cells. Each cell adds one entry to dayText, rewardImage, quantityText and
        // tickAnimator, so day d is index d-1 in all four lists.
        for (int d = 1; d <= 7; d++)
        {
            var day = Ui("Day" + d, dailyGo.transform);
            dailyPopup.dayText.Add(B.Text("dayText", day.transform));
            dailyPopup.rewardImage.Add(B.Image("rewardImage", day.transform));
            dailyPopup.quantityText.Add(B.Text("quantityText", day.transform));
            var tick = Ui("tick", day.transform, false);
            dailyPopup.tickAnimator.Add(B.Animator(tick, "Map_TickScaleUp", 0.3f));
        }
        // ClaimDailyGift is passed to the popup as the Button, its label Text, and its Image.
        var claim = B.Button("ClaimDailyGift", dailyGo.transform, () => dailyPopup.collectRewardButton());
        dailyPopup.rewardButton = claim;
        dailyPopup.rewardButtonText = B.Text("Text", claim.transform);
        dailyPopup.rewardButtonImages.Add(claim.GetComponent<Image>());
        B.Button("DailyGiftClose", dailyGo.transform, () => dailyPopup.triggerPopup(false));
        // Seven amounts in day order, written to line up with the day1Reward to day7Reward fields
        // below. Read side by side: day 1 is 10 coins, day 2 is 1 heart, and day 7 is 3 baskets.
        dailyPopup.rewardAmount = new List<int> { 10, 1, 20, 1, 30, 2, 3 };
        dailyPopup.day1Reward = mapSceneDailyGiftPopup.rewardType.coins;
        dailyPopup.day2Reward = mapSceneDailyGiftPopup.rewardType.hearts;
        dailyPopup.day3Reward = mapSceneDailyGiftPopup.rewardType.coins;
        dailyPopup.day4Reward = mapSceneDailyGiftPopup.rewardType.basket;
        dailyPopup.day5Reward = mapSceneDailyGiftPopup.rewardType.coins;
        dailyPopup.day6Reward = mapSceneDailyGiftPopup.rewardType.hearts;
        dailyPopup.day7Reward = mapSceneDailyGiftPopup.rewardType.basket;
        dailyPopup.activeColor = Color.white;
        dailyPopup.inactiveColor = Gray;
        dailyPopup.notBtnDefaultColor = Color.white;
        dailyPopup.notBtnGrayColor = Gray;
        // The HUD's DailyGiftBtn object is passed in so the popup can gray it with notBtnGrayColor
        // or restore notBtnDefaultColor.
        dailyPopup.notificationButton = dailyBtn.gameObject;
        dailyPopup.heartSprite = Sprite("Heart");
        dailyPopup.coinSprite = Sprite("Coin");
        dailyPopup.basketSprite = Sprite("Basket");
        dailyPopup.mapUiComponent = map;
        dailyPopup.rewardAnimationComponent = rewardAnim;
        dailyPopup.sfxComponent = sfx;
        // The glow Animator made on the HUD's daily button earlier.
        dailyPopup.buttonEffectAnimator = dailyEffectAnim;

        // event gift baskets
        var eventGo = B.Obj("EventGiftPopup");
        eventGo.AddComponent<Canvas>();
        eventPopup = eventGo.AddComponent<mapSceneEventGiftPopup>();
        eventGo.SetActive(false);
        var eventDim = B.Image("EventGiftDim", eventGo.transform);
        // The event dim is passed twice, as its object and through its fade Animator.
        eventPopup.backgroundObj = eventDim.gameObject;
        eventPopup.dimBackgroundAniamtor = Fade(eventDim.gameObject);
        eventPopup.panelImage = B.Image("EventGiftPanel", eventGo.transform);
        eventPopup.popupBaseObj = Ui("EventPopupBase", eventGo.transform, false);
        eventPopup.giftObj = Ui("EventGiftBox", eventGo.transform, false);
        B.Animator(eventPopup.giftObj, "gift-open", 2.5f);
        eventPopup.eggObj = Ui("EventEgg", eventGo.transform, false);
        eventPopup.eggAnimator = eventPopup.eggObj.AddComponent<Animator>();
        // Two controllers, each holding a single clip, are built and kept on the popup. The egg's
        // Animator starts on the expand controller.
        eventPopup.shakeAnimeRunTimeCtrl = new RuntimeAnimatorController("EggShake", new AnimationClip("egg-shake", 2.5f));
        eventPopup.expandAnimeRuntimeCtrl = new RuntimeAnimatorController("EggExpand", new AnimationClip("egg-expand", 1f));
        eventPopup.eggAnimator.runtimeAnimatorController = eventPopup.expandAnimeRuntimeCtrl;
        eventPopup.coinObj = Ui("EventCoin", eventGo.transform, false);
        eventPopup.heartObj = Ui("EventHeart", eventGo.transform, false);
        eventPopup.characterObj = Ui("EventCharacter", eventGo.transform, false);
        // GetComponent finds an Image here because Ui always adds one.
        eventPopup.characterImage = eventPopup.characterObj.GetComponent<Image>();
        eventPopup.bgGrowEffect = Ui("EventGrow", eventGo.transform, false);
        eventPopup.speechBubble = Ui("EventSpeech", eventGo.transform, false);
        eventPopup.speechBubbleText = B.Text("Text", eventPopup.speechBubble.transform);
        var outOfBoxes = B.Text("EventOutOfBoxes", eventGo.transform);
        eventPopup.outOfBoxes = outOfBoxes;
        eventPopup.outOfBoxesTextObj = outOfBoxes.gameObject;
        // The out-of-boxes text is hidden at start; the popup gets it both as the Text and as its
        // object.
        outOfBoxes.gameObject.SetActive(false);
        var eventOpen = B.Button("EventOpen", eventGo.transform, () => eventPopup.openGift());
        eventPopup.openBtnObj = eventOpen.gameObject;
        eventPopup.open = B.Text("Text", eventOpen.transform);
        var eventSelect = B.Button("EventSelect", eventGo.transform, () => eventPopup.acceptGift());
        eventPopup.selectBtnObj = eventSelect.gameObject;
        eventPopup.select = B.Text("Text", eventSelect.transform);
        var eventMore = B.Button("EventWantMore", eventGo.transform, () => eventPopup.triggerStorePage());
        eventPopup.storeButtonObj = eventMore.gameObject;
        eventPopup.wantMore = B.Text("Text", eventMore.transform);
        eventPopup.closeBtnObj = B.Button("EventClose", eventGo.transform, () => eventPopup.deactivatePopup()).gameObject;
        // All four event buttons start hidden, like the gift popup's, and the popup chooses which
        // to show.
        foreach (var go in new[] { eventPopup.openBtnObj, eventPopup.selectBtnObj, eventPopup.storeButtonObj, eventPopup.closeBtnObj }) go.SetActive(false);
        eventPopup.exMarkImage = eventMark;
        // Three egg sprites, listed in this order, loaded from Graphics/03_Map.
        eventPopup.eggSpriteList = new List<Sprite> { Sprite("EasterEgg1"), Sprite("EasterEgg2"), Sprite("EasterEgg3") };
        eventPopup.drawableSkins = Skins();
        eventPopup.basketSprite = Sprite("Basket");
        eventPopup.defaultColor = Color.white;
        eventPopup.grayColor = Gray;
        // A text object on the event popup, stored under the field's own name.
        eventPopup.dailyGiftCountdownTimer = B.Text("dailyGiftCountdownTimer", eventGo.transform);
        eventPopup.mapUIScript = map;

        // character (egg skin) selection
        var characterGo = B.Obj("CharacterSelectionCanvas");
        var characterCanvas = characterGo.AddComponent<Canvas>();
        // The character, achievement and gallery canvases all use sorting order 10; no other
        // canvas here sets one.
        characterCanvas.sortingOrder = 10;
        characterPopup = characterGo.AddComponent<mapSceneCharacterSelectionPopup>();
        var characterDim = B.Image("CharacterDim", characterGo.transform);
        characterDim.enabled = false;
        var characterDimAnim = Fade(characterDim.gameObject);
        var characterPanel = Ui("CharacterPanel", characterGo.transform);
        var characterPanelAnim = PanelSlides(characterPanel);
        characterPopup.character = B.Text("charactersTitle", characterPanel.transform);
        characterPopup.characterSpeechBubble = Ui("CharacterSpeech", characterPanel.transform, false);
        characterPopup.speechTextGreeting = B.Text("speechText", characterPopup.characterSpeechBubble.transform);
        var characterView = Ui("CharacterScrollView", characterPanel.transform);
        characterPopup.scrollRectComponent = characterView.AddComponent<ScrollRect>();
        characterPopup.cScrollViewContainer = Ui("CharacterContainer", characterView.transform);
        // The cast holds because Ui's Image gives the container a RectTransform. The container
        // becomes the ScrollRect's content.
        characterPopup.scrollRectComponent.content = (RectTransform)characterPopup.cScrollViewContainer.transform;
        characterPopup.scrollRectComponent.vertical = false;   // the skins are swiped sideways
        characterPopup.cScrollViewCenterPoint = Ui("CharacterCenterPoint", characterView.transform);
        characterPopup.cTargetLocation = Ui("CharacterTargetLocation", characterView.transform);
        var characterSelect = B.Button("CharacterSelect", characterPanel.transform, () => characterPopup.selectCharacter());
        characterPopup.selectButton = characterSelect;
        characterPopup.selectButtonText = B.Text("Text", characterSelect.transform);
        var characterClose = B.Button("CharacterClose", characterPanel.transform, () => { characterPopup.disablePopup(); tutorial.checkCharacterSelectionCompletion(); });
        characterClose.interactable = false;   // enablePopup makes it answer
        characterPopup.characterClose = characterClose;
        characterPopup.skinUnlockedText = B.Text("skinUnlockedText", characterPanel.transform);
        characterPopup.skinName = B.Text("skinName", characterPanel.transform);
        // Loads the path MapPrefabs declares for the skin icon, which has an Image and a tick
        // child with its own animator.
        characterPopup.characterSkinPrefab = Resources.Load<GameObject>(MapPrefabs.CharacterSkinIcon);
        // A near-black (0.1 gray) used for skins the player cannot select.
        characterPopup.unavailableColor = new Color(0.1f, 0.1f, 0.1f, 1f);
        characterPopup.mapScript = map;
        // The character popup receives both the HUD's achievement and character buttons, not only
        // its own tag button.
        characterPopup.achievementTagButton = achievementBtn;
        characterPopup.characterPageTag = characterBtn;
        characterPopup.characterDimBackground = characterDim.gameObject;
        characterPopup.characterPanel = characterPanel;
        characterPopup.sfxScript = sfx;

        // achievements
        var achievementGo = B.Obj("AchievementCanvas");
        // The achievement canvas sits at sorting order 10 alongside the character and gallery
        // canvases.
        achievementGo.AddComponent<Canvas>().sortingOrder = 10;
        achievementPopup = achievementGo.AddComponent<mapSceneAchievementPopup>();
        var achievementDim = B.Image("AchievementDim", achievementGo.transform);
        achievementDim.enabled = false;
        var achievementPanel = Ui("AchievementPanel", achievementGo.transform);
        achievementPopup.achievement = B.Text("achievementsTitle", achievementPanel.transform);
        var achievementView = Ui("AchievementScrollView", achievementPanel.transform);
        achievementPopup.cScrollViewContainer = Ui("AchievementContainer", achievementView.transform);
        achievementPopup.cScrollViewCenterPoint = Ui("AchievementCenterPoint", achievementView.transform);
        var achievementClose = B.Button("AchievementClose", achievementPanel.transform, () => achievementPopup.disablePopup());
        achievementClose.interactable = false;   // enablePopup makes it answer
        // The achievement popup's close button goes into a field named characterClose, as the
        // character popup's does.
        achievementPopup.characterClose = achievementClose;
        // The row prefab looked up here is the title, progress bar, claim button and claimed-mask
        // layout MapPrefabs builds.
        achievementPopup.achievementPrefab = Resources.Load<GameObject>(MapPrefabs.AchievementRow);
        achievementPopup.achievementTagButton = achievementBtn;
        achievementPopup.mapScript = map;
        achievementPopup.rewardAnimeComponent = rewardAnim;
        achievementPopup.sfxScript = sfx;
        achievementPopup.dimbackgroundImage = achievementDim;
        achievementPopup.dimbackgroundAnimator = Fade(achievementDim.gameObject);
        achievementPopup.panelAnimator = PanelSlides(achievementPanel);
        // The badge Image on the HUD's achievement button, so the popup can change the badge from
        // inside the panel.
        achievementPopup.badgeImage = badge;

        // gallery
        var galleryGo = B.Obj("GalleryCanvas");
        var galleryCanvas = galleryGo.AddComponent<Canvas>();
        // The gallery canvas is kept so the tutorial can take it as galleryCanvas.
        galleryCanvas.sortingOrder = 10;
        gallery = galleryGo.AddComponent<mapSceneGalleryPopup>();
        var galleryDim = B.Image("GalleryDim", galleryGo.transform);
        galleryDim.enabled = false;
        // The dim's fade Animator is added but not stored. The popup gets the dim object itself as
        // galleryDimBackground.
        Fade(galleryDim.gameObject);
        var galleryPanel = Ui("GalleryPanel", galleryGo.transform);
        // The panel's pop-in/pop-out Animator is likewise attached but not passed to the gallery
        // popup.
        B.Animator(galleryPanel, "Panel-popin", SlideTime, "Panel-popout", SlideTime);
        B.Button("GalleryImage", galleryPanel.transform, () => gallery.zoomImage());
        var galleryClose = B.Button("GalleryClose", galleryPanel.transform, () => gallery.disablePopup());
        gallery.mapScript = map;
        gallery.characterSelectionTagButton = characterBtn;
        gallery.galleryPageTag = galleryBtn.gameObject;
        gallery.galleryDimBackground = galleryDim.gameObject;
        gallery.galleryPanel = galleryPanel;
        gallery.galleryClose = galleryClose.gameObject;
        gallery.sfxScript = sfx;

        // store review request
        var reviewGo = B.Obj("ReviewPopup");
        reviewGo.AddComponent<Canvas>();
        // The review object starts hidden. mapUI gets this component as reviewComponent, and its
        // dim Image starts disabled.
        var review = reviewGo.AddComponent<mapScenePlayerReviewPopup>();
        reviewGo.SetActive(false);
        review.dimBackgroundImage = B.Image("ReviewDim", reviewGo.transform);
        review.dimBackgroundImage.enabled = false;
        review.dimBackgroundAnimator = Fade(review.dimBackgroundImage.gameObject);
        var reviewPanel = Ui("ReviewPanel", reviewGo.transform);
        review.panelAnimator = B.Animator(reviewPanel, "Panel-popin", SlideTime, "Panel-popout", SlideTime);
        B.Button("ReviewRate", reviewPanel.transform, () => review.rateGame());
        B.Button("ReviewLater", reviewPanel.transform, () => review.remindLater());
        review.mapUIScript = map;
        review.sfxScript = sfx;

        // starter pack offer
        var packGo = B.Obj("SpecialPackPopup");
        packGo.AddComponent<Canvas>();
        // mapUI receives the pack's root object as starterPackPopup and the component as
        // specialPackPopupComponent.
        var specialPack = packGo.AddComponent<mapSceneSpecialPackPopup>();
        packGo.SetActive(false);
        specialPack.dimBackgroundImage = B.Image("SpecialPackDim", packGo.transform);
        specialPack.dimBackgroundImage.enabled = false;
        specialPack.dimBackgroundAnimator = Fade(specialPack.dimBackgroundImage.gameObject);
        var packPanel = Ui("SpecialPackPanel", packGo.transform);
        specialPack.panelAnimator = B.Animator(packPanel, "Panel-popin", SlideTime, "Panel-popout", SlideTime);
        B.Button("SpecialPackClose", packPanel.transform, () => specialPack.disablePopup());
        specialPack.mapUIScript = map;
        specialPack.sfxScript = sfx;

        // first-time map tutorial
        var tutorialGo = B.Obj("MapScene_Tutorial");
        // This is the last captured local to be filled. The gift, egg gift, character, select and
        // close lambdas built earlier all call into it.
        tutorial = tutorialGo.AddComponent<MapScene_Tutorial>();
        var tutorialDim = B.Image("TutorialDim", tutorialGo.transform);
        // The tutorial dim starts fully transparent and lets clicks through. The dim colour the
        // tutorial keeps is 175/255, about 69% opaque black.
        tutorialDim.color = new Color(0, 0, 0, 0);
        tutorialDim.raycastTarget = false;
        tutorial.dimBackground = tutorialDim;
        tutorial.defaultDimBackgroundColor = new Color(0, 0, 0, 175f / 255f);
        tutorial.giftBoxArrowIndicatorObj = Ui("GiftBoxArrow", tutorialGo.transform, false);
        tutorial.eggGiftArrowIndicatorObj = Ui("EggGiftArrow", tutorialGo.transform, false);
        tutorial.characterArrow1 = Ui("CharacterArrow1", tutorialGo.transform, false);
        B.Animator(tutorial.characterArrow1, "tutorial_ArrowVertical1", 1f);
        tutorial.characterArrow2 = Ui("CharacterArrow2", tutorialGo.transform, false);
        B.Animator(tutorial.characterArrow2, "tutorial_ArrowVertical2", 1f);
        // The tutorial is handed the HUD buttons, the gift page's panel and Animator, and the
        // character dim and slide Animators it highlights.
        tutorial.giftBoxButton = giftBoxBtn;
        tutorial.eggGiftButton = eggGiftBtn;
        tutorial.giftPageBgImage = giftPanel;
        tutorial.giftPageBgAnimator = giftPanelAnim;
        tutorial.giftPageCloseButtonObject = giftClose;
        tutorial.characterPageBgImage = characterDim;
        tutorial.characterPageBgAnimator = characterDimAnim;
        // Four canvases (gift, notification, character selection, gallery) are passed to the
        // tutorial.
        tutorial.giftCanvas = giftCanvas;
        tutorial.notificationCanvas = noticeCanvas;
        tutorial.characterSelectionCanvas = characterCanvas;
        tutorial.galleryCanvas = galleryCanvas;
        tutorial.mapUIComponent = map;
        tutorial.mapSceneGiftPopupComponent = gift;
        tutorial.characterPageSlideAnimator = characterPanelAnim;

        // ---------------- wiring: mapButtons, mapUI ----------------
        buttons.jsonLoaderScript = loader;
        // Looks up an object named playerProgression by name. If none exists, the ?. leaves
        // progressionScript null instead of throwing.
        buttons.progressionScript = GameObject.Find("playerProgression")?.GetComponent<jsonProgression>();
        buttons.mapUiScript = map;
        buttons.DifficultySelectionPage = difficultyPage;
        buttons.MapInfoContainer = infoContainer;
        buttons.MapInfoObjSpritesTexts = objectives;
        buttons.MapInfoStartLength = startLength;
        buttons.MapInfoEndLength = endLength;
        buttons.infoCook = cookText;
        buttons.dimBackgroundAnimator = infoDimAnim;
        buttons.dimBackgroundImage = infoDim;
        // mapButtons gets the menu and store canvases, their slide Animators, and the store and
        // credits dim fades.
        buttons.menuCanvas = menuCanvas;
        buttons.storeComponent = store;
        buttons.menuAnimator = menuAnim;
        buttons.storeCanvas = storeCanvas;
        buttons.storeAnimator = storeAnim;
        buttons.storePageDimBg = storeDimAnim;
        buttons.creditPageObj = credits;
        buttons.creditPageAnimator = creditsAnim;
        buttons.creditPageDimBg = creditsDimAnim;
        buttons.refillHeartCanvas = refillGo;
        buttons.refillHeartComponent = refill;
        buttons.level = levelLabel;
        buttons.levelText = levelNumber;

        // Turns on the difficulty step, so the DifficultySelectionPage built above is part of the
        // flow.
        map.enableDifficulty = true;
        map.noticeButtonParent = notice;
        map.giftBoxPage = giftBoxBtn.gameObject;
        map.eggGiftPage = eggGiftBtn.gameObject;
        map.eventGiftNotificationButton = eventBtn.gameObject;
        map.dailyGiftNotificationButton = dailyBtn.gameObject;
        map.giftPopupComponent = gift;
        map.characterPage = characterBtn.gameObject;
        map.galleryPage = galleryBtn.gameObject;
        map.characterIcon = characterIcon;
        map.mapInfoPopup = infoContainer;
        map.levelTextObj = levelNumber.gameObject;
        map.extraHeartText = extraHeartText;
        map.buttonManager = buttonsGo;
        map.mapButtonComponent = buttons;
        map.levelButtonParent = levelParent;
        // Loads the level-button prefab path from MapPrefabs: an Image and Button with a levelText
        // and three inactive star images.
        map.buttonPrefab = Resources.Load<GameObject>(MapPrefabs.LevelButton);
        map.playerManagerScript = player;   // applyProperties (mapSceneScriptController.Start) reads it
        map.storeComponent = store;
        map.refillHeartComponent = refill;
        map.sfxScript = sfx;
        map.heartsIcons = heartIcons;
        map.woodenIndicator = woodenIndicator;
        map.menuPopup = menuContainer;
        map.menuBaseBg = menuBase;
        map.creditPopup = creditsContainer;
        map.creditBaseBg = creditsBase;
        map.storePopup = storeContainer;
        map.storeBaseBg = storeBase;
        map.characterPopup = characterPanel;
        map.achievementPopup = achievementPanel;
        map.starterPackPopup = packGo;
        map.reviewComponent = review;
        map.dailyGiftPopupComponent = dailyPopup;
        map.eventGiftPopupComponent = eventPopup;
        map.specialPackPopupComponent = specialPack;
        // The HUD currency text built first is handed over last.
        map.currencyText = currencyText;
    }

    /// <summary>A UI object (Image, so its Transform is a RectTransform).</summary>
    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        // The object comes from B.Obj under the given parent, and the Image is added before any
        // deactivation.
        var go = B.Obj(name, parent);
        go.AddComponent<Image>();
        // Deactivation happens after the Image is added, so inactive UI objects are still complete
        // when a script turns them on.
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>The dim background's controller: [0] fade in, [1] fade out (scripts index both).</summary>
    static Animator Fade(GameObject go) => B.Animator(go, "map_background_fade_in", FadeTime, "map_background_fade_out", FadeTime);

    /// <summary>The character/achievement panel's slides ([0] is the length the popups wait on closing).</summary>
    static Animator PanelSlides(GameObject go) => B.Animator(go, "Map_iPhoneSlideUp", SlideTime, "Map_iPhoneSlideDown", SlideTime,
        "Map_iPadSlideUp", SlideTime, "Map_iPadSlideDown", SlideTime);

    /// <summary>
    /// A 0.3 s scale-up then scale-down pair, shared by the store's purchase and event-gift
    /// feedback panels.
    /// </summary>
    static Animator FeedbackAnimator(GameObject go) => B.Animator(go, "storePagePurchaseFeedbackScaleUp", 0.3f, "storePagePurchaseFeedbackScaleDown", 0.3f);

    /// <summary>
    /// Loads a map sprite by name from Graphics/03_Map. Resources.Load returns null for a path with
    /// no sprite.
    /// </summary>
    static Sprite Sprite(string name) => Resources.Load<Sprite>("Graphics/03_Map/" + name);

    /// <summary>The skins a gift can hold: every skin but "Pong", which every player has from the start.</summary>
    static Sprite[] Skins()
    {
        // The order follows Persistent.SkinNames with "Pong" dropped. A list of six names that
        // includes Pong once yields five sprites.
        var skins = new List<Sprite>();
        foreach (var name in Persistent.SkinNames)
            if (name != "Pong") skins.Add(Resources.Load<Sprite>("Graphics/03_Map_CharacterSelection/" + name));
        return skins.ToArray();
    }
}
