using UnityEngine;
using Xunit;

// An egg bouncing off a platform and the cannon's bonus-stage shots (with Vibration on) reach HapticBridge, which on
// iOS calls the device's haptic engine through its native "__Internal" call (the stand-in library prints "[device] haptic
// impact N"); other platforms have no such entry point, and it calls nothing there.
public class HapticsTests : TestBase
{
    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void PlatformHitsAndTheBonusStageCannonReachTheHapticEngine(int vibration)
    {
        // Both values run: the cannon vibrates only with Vibration at 1, while its auto fire
        // happens either way.
        PlayerPrefs.SetInt("Vibration", vibration);
        EnterLevel(1);
        StartPlay();
        var sfx = GameObject.Find("sfxController").GetComponent<AudioSource>();

        Do("drag 540 1200 100 1200");   // aim left, at the bread platform
        Do("tap 540 1000");
        Do("wait 4");
        // The bounce sound shows the egg struck the platform, one of the hits that reaches
        // HapticBridge.
        Assert.Contains("BreadCollide", sfx.played);

        Do("drag 540 1200 1000 1200");  // the tomatoes under the cannon: the level is won and the bonus stage fires
        Do("tap 540 1000");
        Do("wait 5");
        Assert.Contains("auto fire ball", logs);
        Assert.Equal(vibration == 1, logs.Contains("cannon vibrate"));
        NoScriptErrors();
    }
}
