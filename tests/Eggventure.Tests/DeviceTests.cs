using UnityEngine;
using Xunit;

// T4: the device check names the model from the screen and zooms the title camera for an iPhone X;
// the app-wide settings objects stay single across scenes.
public class DeviceTests : TestBase
{
    [Fact]
    public void IPhoneXIsRecognisedAndTheTitleCameraZoomed()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Screen.width = 1125; Screen.height = 2436;
        StartIn("01_MainMenu");
        var device = GameObject.Find("DeviceManager").GetComponent<DeviceCheck>();
        Assert.Equal("iPhone X", device.modelNumber);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(5f * device.iPhoneXCameraSize, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void AndroidPhonesAndTabletsAreToldApartByAspect()
    {
        Application.platform = RuntimePlatform.Android;
        Screen.width = 1200; Screen.height = 1920;
        StartIn("01_MainMenu");
        Assert.Equal("androidTablet", GameObject.Find("DeviceManager").GetComponent<DeviceCheck>().modelNumber);
        Assert.False(Input.multiTouchEnabled);

        // the title scene loaded again brings its own copies: each removes itself in Awake
        Component[] copies = null;
        EngineHost.Build(() => copies = new Component[] { new GameObject("DeviceManager").AddComponent<DeviceCheck>(),
            new GameObject("GameSettings").AddComponent<GameSettings>(), new GameObject("iosNonDestroyable").AddComponent<iosNonDestroyable>() });
        Assert.All(copies, c => Assert.True(c == null));
        NoScriptErrors();
    }
}
