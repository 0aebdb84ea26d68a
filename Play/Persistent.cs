using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects that live across scenes (their scripts call DontDestroyOnLoad), made once, where the game first needs
/// them. Every scene builder calls Ensure() first, so a run can start in any scene; each object is made only when it
/// does not exist yet (a second copy would remove itself in Awake, as in Unity, but there is no need for one).
/// Objects only Awake/Start after the whole scene is built, so the scene's own camera and "GameManager" exist by then.
/// </summary>
public static class Persistent
{
    /// <summary>The egg skins the game knows (jsonProgression.characterSelection). "Pong" is the one every player has.
    /// The same names serve as sprite names (Graphics/03_Map_CharacterSelection/NAME), egg prefabs
    /// (Prefabs/02_Level/BallPrefabs/NAME) and locale keys.</summary>
    public static readonly string[] SkinNames = { "Pong", "Ping", "Sunny", "Yolky", "Shelly", "Benny", "Scrambles", "Poachy" };

    /// <summary>Every name the scripts pass to sfxController.playSound.</summary>
    public static readonly string[] SoundNames =
    {
        "01_Collide C (low)", "02_Collide D", "03_Collide E", "04_Collide F", "05_Collide G", "06_Collide A",
        "07_Collide B", "08_Collide C (high)", "BreadCollide", "Collide_Soft", "Collide_Wood", "CookPan", "CookShake",
        "CookSizzle", "CookStove", "Enlarge_01", "FailGame", "FireWork_Short", "GiftShake", "GiftShakeS",
        "IngredientsAppear", "LastBall", "MenuClose", "Signal_Star", "SuccessGame",
    };

    public static void Ensure()
    {
        // LocaleHelper first: its Start (loading Locale/LocaleString) then runs before any other script's Start.
        if (Object.FindObjectOfType<LocaleHelper>() == null) Build.Obj("LocaleHelper").AddComponent<LocaleHelper>();

        if (FadeLoader == null) FadeCanvas();

        // DeviceCheck reads Camera.main in Awake: the scene's camera, made later in the same build.
        if (Object.FindObjectOfType<DeviceCheck>() == null) Build.Obj("DeviceManager").AddComponent<DeviceCheck>();
        if (Object.FindObjectOfType<GameSettings>() == null) Build.Add<GameSettings>(Build.Obj("GameSettings"));
        if (Object.FindObjectOfType<iosNonDestroyable>() == null) Build.Add<iosNonDestroyable>(Build.Obj("iosNonDestroyable"));

        if (Object.FindObjectOfType<jsonProgression>() == null) PlayerProgression();

        // tempSave's Awake finds "GameManager" (ScriptManager), which only the level scenes hold: it is made in the first
        // level scene entered and kept from then on. The level builders wire ScriptManager/popupMenu.tempSaveScript to it.
        if (TempSave == null && (Application.loadedLevelName == "03_Level" || Application.loadedLevelName == "00_Tutorial"))
            Build.Add<tempSave>(Build.Obj("tempSaveObj"));
    }

    /// <summary>The fade loader (loadScreen on "FadeSprite"), or null before Ensure.</summary>
    public static loadScreen FadeLoader => Object.FindObjectOfType<loadScreen>();

    /// <summary>The tempSave on "tempSaveObj", once a level scene has been entered.</summary>
    public static tempSave TempSave => Object.FindObjectOfType<tempSave>();

    /// <summary>
    /// "FadeCanvas" (Canvas + GraphicRaycaster, which loadScreen switches on to block input during a load) with child
    /// "FadeSprite": the cover Image (fadeImage), its Animator (loadingAnimation; clips [0] FadeIn, [1] FadeOut, whose
    /// lengths the loader waits for) and loadScreen, which keeps the canvas across scenes. "LoadContent" (LoadContentObj)
    /// is the inactive loading screen with its own Animator (clip [0] "Loading").
    /// </summary>
    static void FadeCanvas()
    {
        var canvasGo = Build.Obj("FadeCanvas");
        var canvas = canvasGo.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.sortingOrder = 100;
        canvasGo.AddComponent<GraphicRaycaster>();

        var sprite = Build.Obj("FadeSprite", canvasGo.transform);
        var cover = sprite.AddComponent<Image>();
        cover.sprite = Resources.Load<Sprite>("Graphics/FadeSprite");
        cover.color = new Color(0f, 0f, 0f, 1f);
        cover.enabled = false;
        var fade = Build.Animator(sprite, "FadeIn", 0.5f, "FadeOut", 0.5f);
        fade.enabled = false;

        var content = Build.Inactive("LoadContent", canvasGo.transform);
        Build.Image("LoadingIcon", content.transform);
        Build.Animator(content, "Loading", 1f);

        var loader = sprite.AddComponent<loadScreen>();
        loader.loadingAnimation = fade;
        loader.fadeImage = cover;
        loader.fadeObj = sprite;
        loader.LoadContentObj = content;
    }

    /// <summary>"playerProgression": jsonProgression keeps CharacterSkin.json and PlayerScore.json (persistentDataPath)
    /// and the selected skins. characterSelection lists every skin the game has (only their names and count are read:
    /// the locked ones, "owned / total"); they are kept as inactive children so they travel with it.</summary>
    static void PlayerProgression()
    {
        var go = Build.Obj("playerProgression");
        var progression = go.AddComponent<jsonProgression>();
        var skins = Build.Inactive("characterSelection", go.transform);
        foreach (var skin in SkinNames)
            progression.characterSelection.Add(Build.Obj(skin, skins.transform));
    }

    /// <summary>
    /// A scene's "sfxController" (each scene holds its own: the class does not persist, and scene scripts reference it
    /// from the inspector), with an AudioClip for every name the scripts play.
    /// </summary>
    public static sfxController SfxController(Transform parent = null)
    {
        var go = Build.Obj("sfxController", parent);
        go.AddComponent<AudioSource>().playOnAwake = false;
        var sfx = go.AddComponent<sfxController>();
        foreach (var name in SoundNames) sfx.sfxClips.Add(Build.Clip(name, 0.5f));
        return sfx;
    }
}
