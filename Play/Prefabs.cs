using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// The prefabs the level scripts Resources.Load (and the few prefab assets the level scenes' inspector fields point
/// at), registered with EngineHost.RegisterPrefab. Blank art; only what the scripts read: names, tags, components,
/// Animator clip names/orders, colliders.
/// World layout used by the level layouts: camera orthographic size 10 at (0,0); the cannon hangs at (0,8) pointing
/// down (z 180) and fires with a small push, so eggs mostly fall: targets sit under it, reachable by aiming, and the
/// bottom row (y -8.5) is a collector and a death trap, so every egg ends somewhere.
/// </summary>
public static class Prefabs
{
    /// <summary>Ingredient prefab names (Prefabs/50_GameObj/NAME = objProperties.objectName = ScoreManager key).</summary>
    public static readonly string[] Ingredients = { "Tomato", "Sausage", "Bacon", "Corn", "Cucumber", "Garlic", "Mushroom", "Onions", "Mixed Sausage" };

    /// <summary>ScoreManager's table: an ingredient's hit score is its star-table score.</summary>
    static float Score(string name) => name == "Corn" || name == "Cucumber" ? 100f : 200f;

    public static readonly string[] Themes = { "kitchen", "diner" };

    // asset prefabs only the level scenes' inspector fields point at (nothing in src loads these paths)
    public const string ScoreTextPath = "Prefabs/Scene/Level/scoreText";
    public const string ImpactParticlePath = "Prefabs/Scene/Level/eggImpactParticle";
    public const string SplashPath = "Prefabs/Scene/Level/eggSplash";
    public const string DotPath = "Prefabs/Scene/Level/trajectoryDot";
    public const string CentralTargetPath = "Prefabs/Scene/Level/ObjectivePopup/targetIngredient";
    public const string TopTargetPath = "Prefabs/Scene/Level/TopPanel/targetIngredient";
    public const string StorePagePath = "Prefabs/Scene/Level/storePage";
    public const string BallCollisionPath = "Prefabs/Effects/ballCollision";
    public const string RipplePath = "Prefabs/Effects/ingredientRipple";
    public const string ColorlessRipplePath = "Prefabs/Effects/ingredientColorlessRipple";
    public const string CircularExplosionPath = "Prefabs/Effects/circularExplosion";
    public const string ChiliPath = "Prefabs/powerUps/effects/Chilli/chilliExplosion";
    const string BulletPath = "Prefabs/powerUps/effects/Chilli/pow_001_bullet";
    const string DishPath = "Prefabs/Scene/Level/Dishes/";

    static GameObject Load(string path) => Resources.Load<GameObject>(path);

    public static void Register()
    {
        foreach (var name in Ingredients)
        {
            var n = name;
            EngineHost.RegisterPrefab("Prefabs/50_GameObj/" + n, () => Ingredient(n, null, 0, 0));
            EngineHost.RegisterPrefab("Prefabs/Scene/Level/TopPanel/Ingredients/" + n, () => SpriteObj(n, null, 0, 0));
        }
        foreach (var skin in Persistent.SkinNames) { var s = skin; EngineHost.RegisterPrefab("Prefabs/02_Level/BallPrefabs/" + s, () => Ball(s)); }
        foreach (var theme in Themes) { var t = theme; EngineHost.RegisterPrefab("Prefabs/01_Theme/" + t, () => Theme(t)); }

        // level layouts (LevelData/Level_N[suffix].json names the same N and difficulty)
        EngineHost.RegisterPrefab("Prefabs/02_Level/level_0", Level0);
        EngineHost.RegisterPrefab("Prefabs/02_Level/level_1", () => Level1(0));
        EngineHost.RegisterPrefab("Prefabs/02_Level/level_1_normal", () => Level1(1));
        EngineHost.RegisterPrefab("Prefabs/02_Level/level_1_hard", () => Level1(2));
        string[] suffixes = { "", "_normal", "_hard" };
        for (int d = 0; d < suffixes.Length; d++)
        {
            int difficulty = d;
            EngineHost.RegisterPrefab("Prefabs/02_Level/level_2" + suffixes[d], () => Level2(difficulty));
            EngineHost.RegisterPrefab("Prefabs/02_Level/level_3" + suffixes[d], () => Level3(difficulty));
        }

        // collector effects
        EngineHost.RegisterPrefab("Prefabs/Animations/celeEffect/53_celeEffectObj", CeleEffect);
        EngineHost.RegisterPrefab("Prefabs/Animations/recipe/cookingEffect/cookingRecipe", () => Effect("cookingRecipe", false, "cookingRecipe", 1f));
        EngineHost.RegisterPrefab("Prefabs/Animations/recipe/completedEffect/recipeEffect", CompletedRecipeEffect);
        EngineHost.RegisterPrefab(DishPath + "TomatoOmelette", () => Dish("TomatoOmelette", "Tomato", 1));

        // prefabManager's pools, chili and pumpkin
        EngineHost.RegisterPrefab(BallCollisionPath, () => Particle("ballCollision"));
        EngineHost.RegisterPrefab(RipplePath, () => Effect("ingredientRipple", true, "ingredientRipple", 0.5f));
        EngineHost.RegisterPrefab(ColorlessRipplePath, () => Effect("ingredientColorlessRipple", true, "ingredientColorlessRipple", 0.5f));
        EngineHost.RegisterPrefab(ChiliPath, ChiliExplosion);
        EngineHost.RegisterPrefab(BulletPath, ChiliBullet);
        EngineHost.RegisterPrefab(CircularExplosionPath, CircularExplosion);

        // level scene assets
        EngineHost.RegisterPrefab(ScoreTextPath, ScoreText);
        EngineHost.RegisterPrefab(ImpactParticlePath, () => Particle("eggImpactParticle"));
        EngineHost.RegisterPrefab(SplashPath, () => Effect("eggSplash", true, "eggSplash", 1f));
        EngineHost.RegisterPrefab(DotPath, TrajectoryDot);
        EngineHost.RegisterPrefab(CentralTargetPath, CentralTarget);
        EngineHost.RegisterPrefab(TopTargetPath, TopTarget);
        EngineHost.RegisterPrefab(StorePagePath, StorePage);
    }

    // ---------------- small shapes ----------------

    static GameObject SpriteObj(string name, Transform parent, float x, float y)
    {
        var go = B.Obj(name, parent, x, y);
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/Sprites/" + name);
        return go;
    }

    static T Collider<T>(GameObject go, bool trigger, Action<T> setup = null) where T : Collider2D
    {
        var c = go.AddComponent<T>();
        c.isTrigger = trigger;
        setup?.Invoke(c);
        return c;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false) => Collider<BoxCollider2D>(go, trigger, c => c.size = new Vector2(w, h));

    /// <summary>An effect object: Animator with one clip (played by whoever uses it), optionally enabled.</summary>
    static GameObject Effect(string name, bool animatorEnabled, string clip, float length)
    {
        var go = SpriteObj(name, null, 0, 0);
        B.Animator(go, clip, length).enabled = animatorEnabled;
        return go;
    }

    static GameObject Particle(string name)
    {
        var go = B.Obj(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleSystemRenderer>();
        return go;
    }

    /// <summary>
    /// An ingredient: tag "obj", objProperties (objectID = objectName = prefab name, score from the star table),
    /// solid circle collider, Animator for the death clip, child 0 "bubble" (SpriteRenderer + Animator).
    /// </summary>
    public static GameObject Ingredient(string name, Transform parent, float x, float y, int health = 1)
    {
        var go = SpriteObj(name, parent, x, y);
        go.tag = "obj";
        Collider<CircleCollider2D>(go, false, c => c.radius = 0.5f);
        var anim = B.Animator(go, name + "_idle", 1f);
        var props = go.AddComponent<objProperties>();
        props.objectID = name;
        props.objectName = name;
        props.score = Score(name);
        props.health = health;
        props.breakable = true;
        for (int i = 1; i < health; i++) props.objSprites.Add(Resources.Load<Sprite>("Graphics/Sprites/" + name + "_damaged" + i));
        props.deathAnimation = new RuntimeAnimatorController("foodBounce", new AnimationClip("food-bounce-anim", 0.5f));
        var bubble = SpriteObj("bubble", go.transform, 0, 0);
        B.Animator(bubble, "roundishBubbleAnimeStart", 1f).enabled = false;
        anim.enabled = true;
        return go;
    }

    /// <summary>
    /// A collector: a holder (which JsonLoader moves under "collectors") whose child 0 is the cooker, tagged "collector",
    /// with collectorScript, collectorAnime, recipe, a solid box and a child "effectSpawnPoint".
    /// </summary>
    public static GameObject Collector(Transform parent, string collectorName, collectorAnime.AnimationType type, string loopClip, string dishClip,
        float x, float y, float width, params string[] dishes)
    {
        var holder = B.Obj(collectorName + "_holder", parent, x, y);
        var cooker = SpriteObj(collectorName, holder.transform, 0, 0);
        cooker.tag = "collector";
        Box(cooker, width, 1f);
        B.Animator(cooker, loopClip, 1f, dishClip, 1.5f);
        B.Add<collectorAnime>(cooker, a => a.targetCollector = type);
        B.Add<collectorScript>(cooker, c => { c.collectorName = collectorName; c.cookingSound = collectorScript.cookingSounds.pan; });
        B.Add<recipe>(cooker, r => { foreach (var d in dishes) r.availableDishes.Add(Load(DishPath + d)); });
        B.Obj("effectSpawnPoint", cooker.transform, 0, 1f);
        return holder;
    }

    static GameObject Dish(string name, string ingredient, int quantity)
    {
        var go = B.Obj(name);
        B.Add<dishProperties>(go, d => { d.dishName = name; d.ingredients.Add(Load("Prefabs/50_GameObj/" + ingredient)); d.quantity.Add(quantity); d.bonusBall = 1; });
        return go;
    }

    /// <summary>A death trap (the stove): tag "obstacle", solid box.</summary>
    static GameObject Obstacle(Transform parent, float x, float y, float width)
    {
        var go = SpriteObj("stove", parent, x, y);
        go.tag = "obstacle";
        Box(go, width, 1f);
        return go;
    }

    static GameObject Wall(Transform parent, float x)
    {
        var go = B.Obj(x < 0 ? "wallLeft" : "wallRight", parent, x, 0);
        go.tag = "wall";
        Box(go, 0.4f, 20f);
        return go;
    }

    /// <summary>A bread/wood platform: tag "platform", platformProperties, solid box, Animator replayed on a hit.</summary>
    static GameObject Platform(Transform parent, string objectID, float x, float y, float width)
    {
        var go = SpriteObj(objectID, parent, x, y);
        go.tag = "platform";
        Box(go, width, 0.4f);
        B.Animator(go, objectID + "_hit", 0.3f).enabled = false;
        B.Add<platformProperties>(go, p => { p.objectID = objectID; p.objectName = objectID; p.collideAnime = go.GetComponent<Animator>().runtimeAnimatorController; });
        return go;
    }

    /// <summary>An on/off switch (level_onOffSwitch, trigger box): an egg passing it scales its objects out, or back in.</summary>
    static GameObject Switch(Transform parent, float x, float y, params GameObject[] objects)
    {
        var go = SpriteObj("onOffSwitch", parent, x, y);
        Collider<CircleCollider2D>(go, true, c => c.radius = 0.3f);  // Start adds the trigger box
        B.Add<level_onOffSwitch>(go, s =>
        {
            s.status = level_onOffSwitch.statuses.on;
            s.objectList.AddRange(objects);
            s.switchOnSprite = Resources.Load<Sprite>("Graphics/Sprites/switchOn");
            s.switchOffSprite = Resources.Load<Sprite>("Graphics/Sprites/switchOff");
        });
        return go;
    }

    /// <summary>A power-up: tag "powerUp", powerUpObj with its type, trigger circle.</summary>
    static GameObject PowerUp(Transform parent, string type, float x, float y)
    {
        var go = SpriteObj("powerUp_" + type, parent, x, y);
        go.tag = "powerUp";
        Collider<CircleCollider2D>(go, true, c => c.radius = 0.5f);
        B.Add<powerUpObj>(go, p => p.powerUpType = type);
        return go;
    }

    /// <summary>
    /// An egg (BallPrefabs/SKIN): ballProperties, facialAnimation, Animator (clip 0 = drop-in), Rigidbody2D (no gravity
    /// until fired), disabled CircleCollider2D, ParticleSystem, child "FacialExpression" with the face states.
    /// </summary>
    static GameObject Ball(string skin)
    {
        var go = SpriteObj(skin, null, 0, 0);
        go.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        B.Animator(go, "eggWhiteDropDownAnime", 0.5f);
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        Collider<CircleCollider2D>(go, false, c => { c.radius = 0.5f; c.enabled = false; });
        Collider<CircleCollider2D>(go, true, c => c.radius = 0.5f);  // the sensor on/off switches answer to (level_onOffSwitch)
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ballProperties>();
        go.AddComponent<facialAnimation>();
        var face = SpriteObj("FacialExpression", go.transform, 0, 0);
        B.Animator(face, "Smile", 1f, "Worry01", 1f, "Worry02", 1f, "Worry03", 1f, "Sleepy", 1f, "Angry", 1f, "Laugh", 1f, "O", 1f);
        return go;
    }

    static GameObject Theme(string name)
    {
        var go = SpriteObj(name, null, 0, 0);
        go.tag = "theme";
        // a decoration the egg can brush past (ballProperties restarts its animation): high on the left, where an egg
        // aimed far left passes
        var deco = SpriteObj("decoration", go.transform, -2.6f, 6f);
        deco.tag = "backgroundAsset";
        Box(deco, 1f, 1f, true);
        B.Animator(deco, "decorationSwing", 1f);
        return go;
    }

    static GameObject CeleEffect()
    {
        var go = B.Obj("53_celeEffectObj");
        B.Animator(go, "celeEffect", 2f).enabled = false;
        B.Inactive("Goal-FX-fireworks", go.transform);
        return go;
    }

    static GameObject CompletedRecipeEffect()
    {
        var go = Effect("recipeEffect", false, "recipeEffect", 1f);
        B.Inactive("spinEffect", go.transform);
        B.Inactive("lightGrow", go.transform);
        return go;
    }

    static GameObject ChiliExplosion()
    {
        var go = Effect("chilliExplosion", true, "crossExplosion", 1f);
        B.Add<chili>(go, c => c.invisChilliBullet = Load(BulletPath));
        return go;
    }

    static GameObject ChiliBullet()
    {
        var go = B.Obj("pow_001_bullet");
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        Collider<CircleCollider2D>(go, true, c => c.radius = 0.2f);
        return go;
    }

    static GameObject CircularExplosion()
    {
        var go = Effect("circularExplosion", true, "circularExplosion", 1f);
        go.tag = "explosive";
        Collider<CircleCollider2D>(go, true, c => c.radius = 2f);
        go.AddComponent<explosion>();
        return go;
    }

    static GameObject ScoreText()
    {
        var go = B.Obj("scoreText");
        go.AddComponent<Text>();
        go.AddComponent<scoreText>().enabled = false;
        return go;
    }

    /// <summary>cannonAimer's dot: child 0 holds the sprite; the dot's circle collider is sized by the aimer. It is
    /// disabled here: the stand-in's CircleCast has no layer mask (in Unity the dots are not on a raycast layer), and
    /// an enabled dot would stop the preview at the first dot.</summary>
    static GameObject TrajectoryDot()
    {
        var go = B.Obj("dot");
        go.tag = "aimerPoint";
        Collider<CircleCollider2D>(go, true, c => c.enabled = false);
        SpriteObj("dotImage", go.transform, 0, 0);
        return go;
    }

    /// <summary>The objective popup's target: child 0 count Text, child 1 SpriteRenderer.</summary>
    static GameObject CentralTarget()
    {
        var go = B.Obj("targetIngredient");
        go.AddComponent<RectTransform>();
        B.Text("count", go.transform);
        SpriteObj("icon", go.transform, 0, 0);
        return go;
    }

    /// <summary>The top panel's target icon: Image; child 0 the tick (Animator, off until the target is done); child 1 count Text.</summary>
    public static GameObject TopTarget()
    {
        var go = B.Obj("targetIcon");
        go.AddComponent<Image>();
        var tick = B.Image("tick", go.transform);
        B.Animator(tick.gameObject, "tickAnime", 0.5f).enabled = false;
        B.Text("count", go.transform);
        return go;
    }

    /// <summary>popupMenu's store page (coins short): a Canvas whose child 0 is the inactive StorePopup (a UI object) with
    /// "StoreContainer" (Animator [0] StoreEnter, [1] StoreQuit), the four coin packs, the coin count and the close button.</summary>
    static GameObject StorePage()
    {
        var go = B.Obj("StorePage");
        go.AddComponent<Canvas>();
        var storeGo = B.Inactive("StoreCanvas", go.transform);
        storeGo.AddComponent<Image>();
        var store = storeGo.AddComponent<StorePopup>();
        var container = B.Obj("StoreContainer", storeGo.transform);
        container.AddComponent<Image>();
        store.storeAnimator = B.Animator(container, "StoreEnter", 0.5f, "StoreQuit", 0.5f);
        StorePacks(store, container.transform);
        store.playerCurrency = B.Text("storeCoinText", container.transform);
        store.purchaseFeedback = B.Obj("PurchaseFeedback", container.transform);
        store.purchaseFeebbackAnimator = B.Animator(store.purchaseFeedback, "storePagePurchaseFeedbackScaleUp", 0.3f);
        store.coinsPurchased = B.Text("coinsPurchased", store.purchaseFeedback.transform);
        store.screenBlockObj = B.Inactive("ScreenBlock", storeGo.transform);
        B.Button("StoreClose", container.transform, store.leaveScene, "X");
        return go;
    }

    // ---------------- level layouts ----------------

    /// <summary>A layout root with its groups; ingredients go under "Ingredients" (ingredientManager's parent). The walls'
    /// inner faces (x = +-4.8) are within reach: an egg aimed at the cannon's limit brushes one at about y = -4.</summary>
    static (GameObject root, Transform ingredients) Layout(string name)
    {
        var root = B.Obj(name);
        var ingredients = B.Obj("Ingredients", root.transform).transform;
        Wall(root.transform, -5f);
        Wall(root.transform, 5f);
        return (root, ingredients);
    }

    /// <summary>The common bottom row: a pan on the left two thirds, the stove (death trap) on the right.</summary>
    static void BottomRow(Transform root, params string[] dishes)
    {
        Collector(root, "23_Pan1", collectorAnime.AnimationType.Pan_Sausage, "pan1-loop-Animation", "23_Pan1_dishes", -1.25f, -8.5f, 7.5f, dishes);
        Obstacle(root, 4f, -8.5f, 3f);
    }

    /// <summary>Tutorial: one tomato to the left (aim left to cook it), the pan and stove.</summary>
    static GameObject Level0()
    {
        var (root, ing) = Layout("level_0");
        Ingredient("Tomato", ing, -1.5f, 2f);
        Platform(root.transform, "wood_board", 3f, 0f, 2f);
        BottomRow(root.transform, "TomatoOmelette");
        return root;
    }

    /// <summary>Level 1: tomatoes straight under the cannon, more around. Each layout takes the difficulty (0 easy, 1 normal,
    /// 2 hard: level_N, level_N_normal, level_N_hard): the harder ones have a tougher ingredient.</summary>
    static GameObject Level1(int difficulty)
    {
        var (root, ing) = Layout("level_1");
        Ingredient("Tomato", ing, 0f, 4f);
        Ingredient("Tomato", ing, 0f, 0f, 1 + difficulty);
        Ingredient("Sausage", ing, -1.5f, 2.5f);
        Ingredient("Bacon", ing, 1.5f, 2.5f);
        Ingredient("Mushroom", ing, -2.5f, -1.2f);  // on the chili's left bullet line
        Platform(root.transform, "51_BreadA", -3.5f, 0f, 1.5f);
        PowerUp(root.transform, "Chili", 4.05f, -1f);  // where an egg aimed right (the cannon at its limit) falls
        BottomRow(root.transform, "TomatoOmelette");
        // an oven high on the left with no dish of its own: the recipe bubble goes to the pan
        Collector(root.transform, "23_Oven1", collectorAnime.AnimationType.Oven, "oven-loop-Animation", "23_Oven1_Dishes", -4.5f, 7.5f, 1f);
        return root;
    }

    static GameObject Level2(int difficulty)
    {
        var (root, ing) = Layout("level_2");
        Ingredient("Sausage", ing, 0f, 3.5f, 1 + difficulty);
        Ingredient("Corn", ing, 0f, 0.5f);
        Ingredient("Corn", ing, -1.8f, 1.5f);
        Ingredient("Onions", ing, 1.8f, 1.5f);
        Platform(root.transform, "wood_board", 3.5f, -1f, 1.5f);
        PowerUp(root.transform, "Explosion", -3.3f, 2.9f);  // on the way of an egg aimed left; the corn below is within its blast
        PowerUp(root.transform, "Enlarge", 0f, -3f);
        BottomRow(root.transform, "TomatoOmelette");
        return root;
    }

    static GameObject Level3(int difficulty)
    {
        var (root, ing) = Layout("level_3");
        // straight down, a line through three kinds: the tough ones take two eggs, so the first egg cracks them (three
        // hits in a row: Nice) and the second breaks bacon, onions and mushroom (Full of Flavor)
        Ingredient("Bacon", ing, 0f, 4f, 1 + difficulty);
        Ingredient("Onions", ing, 0f, 2.4f, 2);
        Ingredient("Mushroom", ing, 0f, 0.7f, 2);
        Ingredient("Bacon", ing, 0f, -1f, 2);
        // once play starts the garlic turns (its label kept upright) and the cucumber slides right and back
        var garlic = Ingredient("Garlic", ing, -1.5f, 1.5f);
        B.Add<basicRotation>(garlic, r => r.speed = 0.5f);
        B.Add<stopRotation>(SpriteObj("label", garlic.transform, 0, -0.7f), s => s.rotationType = stopRotation.rotationTypes.StopSelf);
        var cucumber = Ingredient("Cucumber", ing, 1.5f, 1.5f);
        B.Add<basicMovement>(cucumber, m => { m.movePath = new[] { new Vector3(1.5f, 1.5f), new Vector3(2.7f, 1.5f) }; m.moveDur = 1.5f; });
        var bread = Platform(root.transform, "51_BreadA", -3.5f, -3f, 1.5f);
        Switch(root.transform, -3.3f, 3f, bread);   // on the way of an egg aimed left: it folds the bread away
        PowerUp(root.transform, "Split", 2.3f, 6.8f);  // on the way of an egg aimed right, before the stove
        Obstacle(root.transform, 2.8f, 4.5f, 1.2f);
        BottomRow(root.transform, "TomatoOmelette");
        return root;
    }

    /// <summary>The store's titles and its four coin packs (price, coins label, amount), as the map's and the level's store hold them.</summary>
    public static void StorePacks(StorePopup store, Transform container)
    {
        store.store = B.Text("storeTitle", container);
        store.removeAds = B.Text("removeAdsTitle", container);
        var gold = new List<Text>();
        foreach (var pack in new[] { "BuySmall", "BuyMedium", "BuyLarge", "BuyExtraLarge" })
        {
            var button = B.Button(pack, container);
            store.purchaseButtons.Add(button);
            store.buttonImage.Add(button.GetComponent<Image>());
            store.buttonText.Add(B.Text("price", button.transform));
            store.coins.Add(B.Text("coinsLabel", button.transform));
            gold.Add(B.Text("goldAmount", button.transform));
        }
        store.smallGoldText = gold[0];
        store.mediumGoldText = gold[1];
        store.largeGoldText = gold[2];
        store.extraLargeGoldText = gold[3];
    }
}
