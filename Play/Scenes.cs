using UnityEngine;

/// <summary>Registers each scene's builder and the prefabs the scripts load through Resources.</summary>
public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("01_MainMenu", TitleScene.Build);
        EngineHost.RegisterScene("02_Map", MapScene.Build);
        EngineHost.RegisterScene("03_Level", LevelScene.Build);
        EngineHost.RegisterScene("00_Tutorial", TutorialScene.Build);
        Prefabs.Register();
        MapPrefabs.Register();
    }
}
