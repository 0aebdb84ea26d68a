using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 01_MainMenu: the title and the Play button scale in (sceneManager); Play goes through the fade loader to the map,
/// or to the tutorial while CompletedTutorial is 0 (TitleSceneButton wires the button to loadScreen.loadSceneAnime).
/// Button a player clicks: "PlayButton".
/// </summary>
public static class TitleScene
{
    public static void Build()
    {
        Persistent.Ensure();

        global::Build.Camera();

        // "Managers": loadScreen.loadSceneAnime finds it and its TimerManager; AppManager gives a new player the starting
        // PlayerPrefs (CompletedTutorial 0, lives, coins, MainLevelUnlocked...) in Awake, before any Start reads them.
        var managers = global::Build.Obj("Managers");
        managers.AddComponent<playerManager>();
        managers.AddComponent<TimerManager>();
        managers.AddComponent<AppManager>();

        var canvasGo = global::Build.Obj("Canvas");
        canvasGo.AddComponent<Canvas>();
        canvasGo.AddComponent<GraphicRaycaster>();
        var background = global::Build.Image("Background", canvasGo.transform);
        var gameTitle = global::Build.Image("GameTitle", canvasGo.transform);

        // The button's onClick is added by TitleSceneButton.Start; its label becomes the localised "Play" after 2 s.
        var playButton = global::Build.Button("PlayButton", canvasGo.transform, null, "");
        var playText = playButton.transform.Find("Text").GetComponent<Text>();

        var title = global::Build.Obj("TitleSceneButton", canvasGo.transform);
        global::Build.Add<TitleSceneButton>(title, t => { t.startButton = playButton; t.play = playText; });

        // sceneManager scales the title and the button from 0 to 1 after 1 s
        global::Build.Add<sceneManager>(global::Build.Obj("SceneManager"), s =>
        {
            s.playButton = playButton.gameObject;
            s.background = background.gameObject;
            s.gameTitle = gameTitle.gameObject;
        });

        // The title music: the AudioSource plays on awake, MusicController pauses it when PlayerPrefs Music is 0.
        var music = global::Build.Obj("MusicController");
        var source = music.AddComponent<AudioSource>();
        source.clip = global::Build.Clip("TitleMusic", 60f);
        source.loop = true;
        global::Build.Add<MusicController>(music, m => m.gameScene = MusicController.gameScenes.titleScene);

        // The loader's startButton is the title's Play button (switched off when the map is chosen).
        var loader = Persistent.FadeLoader;
        if (loader != null && loader.startButton == null) loader.startButton = playButton;
    }
}
