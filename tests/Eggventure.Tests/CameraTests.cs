using UnityEngine;
using Xunit;

// The level camera's size helpers (cameraProperties, handed the camera by ScriptManager) and its shake for each
// bonus egg (CameraShake, set going by cannonShoot); the aspect fitting (cameraAspect, which nothing in the game
// places or calls) on a camera of its own.
public class CameraTests : TestBase
{
    [Fact]
    public void LevelCameraKnowsItsViewAndShakesForBonusEggsThenSettles()
    {
        StartIn("03_Level");
        var cam = Camera.main;
        // A height of 20 on the 1080 x 1920 screen gives a width of 20 * 1080 / 1920 = 11.25.
        Assert.Equal(20f, cam.GetComponent<cameraProperties>().cameraHeight(), 3);
        Assert.Equal(20f * 1080 / 1920, cam.GetComponent<cameraProperties>().cameraWidth(), 3);
        var rest = cam.transform.localPosition;

        Do("wait 2");
        Do("click objectiveStartButton");
        Do("wait 4");
        Do("tap 540 900"); // straight down through both tomatoes: won with eggs left, the bonus stage fires them
        float furthest = 0;
        // Six seconds of frames at 60 a second, keeping the largest distance from the resting
        // position.
        for (int i = 0; i < 6 * 60; i++)
        {
            EngineHost.Frame();
            furthest = Mathf.Max(furthest, (cam.transform.localPosition - rest).magnitude);
        }
        Assert.Contains("triggerBonusStage", logs);
        // The shake moved the camera at least 0.05 but no more than 0.7, and it ended exactly at
        // rest.
        Assert.InRange(furthest, 0.05f, 0.7f);
        Assert.Equal(rest, cam.transform.localPosition);
        NoScriptErrors();
    }

    [Fact]
    public void AspectFittingZoomsAnIPadLevelCameraAndLowersTheTopMenu()
    {
        // 1536 x 2048 is a 3:4 screen.
        Screen.width = 1536; Screen.height = 2048;
        StartIn("03_Level");
        cameraAspect aspect = null;
        GameObject topMenu = null;
        EngineHost.Build(() =>
        {
            var go = new GameObject("AspectCamera");
            go.AddComponent<Camera>().orthographicSize = 10f;
            aspect = go.AddComponent<cameraAspect>();
            aspect.topMenuObj = topMenu = new GameObject("topMenu");
            topMenu.transform.position = new Vector3(0, 9f, 0);
        });

        aspect.applyProperties();
        Assert.Equal(10.2f, aspect.GetComponent<Camera>().orthographicSize, 3);
        Assert.Equal(8.24f, topMenu.transform.position.y, 3);
        Assert.Contains("iPad Tall: (3:4)", logs);
    }
}
