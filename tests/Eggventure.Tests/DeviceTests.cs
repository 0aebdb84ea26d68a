using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The device check names the model from the screen and zooms the title camera for an iPhone X;
// the app-wide settings objects stay single across scenes; the map's popups do without it in a scene run on its own.
public class DeviceTests : TestBase
{
    [Fact]
    public void IPhoneXIsRecognisedAndTheTitleCameraZoomed()
    {
        // The model is read from the platform and the screen size, so both are set before the
        // scene starts.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Screen.width = 1125; Screen.height = 2436;
        StartIn("01_MainMenu");
        var device = GameObject.Find("DeviceManager").GetComponent<DeviceCheck>();
        Assert.Equal("iPhone X", device.modelNumber);
        Assert.Equal(60, Application.targetFrameRate);
        // The title camera's base size of 5 is scaled by iPhoneXCameraSize. Three decimal places
        // absorb float rounding.
        Assert.Equal(5f * device.iPhoneXCameraSize, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void AndroidPhonesAndTabletsAreToldApartByAspect()
    {
        Application.platform = RuntimePlatform.Android;
        // 1200 by 1920 is an aspect of 0.625, which the check names a tablet.
        Screen.width = 1200; Screen.height = 1920;
        StartIn("01_MainMenu");
        Assert.Equal("androidTablet", GameObject.Find("DeviceManager").GetComponent<DeviceCheck>().modelNumber);
        Assert.False(Input.multiTouchEnabled);

        // the title scene loaded again brings its own copies: each removes itself in Awake
        Component[] copies = null;
        EngineHost.Build(() => copies = new Component[] { new GameObject("DeviceManager").AddComponent<DeviceCheck>(),
            new GameObject("GameSettings").AddComponent<GameSettings>(), new GameObject("iosNonDestroyable").AddComponent<iosNonDestroyable>() });
        // A destroyed Unity object compares equal to null through Unity's overload, so this uses c
        // == null rather than Assert.Null, which checks the plain reference.
        Assert.All(copies, c => Assert.True(c == null));
        NoScriptErrors();
    }

    [Theory]
    [InlineData("CharacterBtn", "CharacterPanel", "Map_iPhoneSlideUp", "CharacterClose")]
    [InlineData("AchievementBtn", "AchievementPanel", "Map_iPhoneSlideUp", "AchievementClose")]
    [InlineData("StoreBtn", "StoreContainer", "StoreEnter", "StoreClose")]
    public void WithoutTheDeviceManagerTheMapPopupsStillOpenAndClose(string button, string panel, string entered, string close)
    {
        SavedGame.ReturningPlayer(3, 100, 3);
        StartWithoutDeviceManager("02_Map");
        // This count is the baseline, so only errors raised by opening and closing the popup fail
        // the test.
        int errors = EngineHost.errors.Count;   // mapSceneReScalePos's, at the start
        Do("click " + button);
        Do("wait 1");
        Assert.Equal(entered, GameObject.Find(panel).GetComponent<Animator>().currentState);
        Do("click " + close);
        Do("wait 1");
        Assert.True(GameObject.Find(button).GetComponent<Button>().interactable);
        Assert.Equal(errors, EngineHost.errors.Count);
    }
}
