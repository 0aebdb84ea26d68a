/*
 * Builds level 3, optionally adding bodies through EngineHost.Build before the first wait, and
 * checks that moving objects hold still before play. It then steps frames and measures their
 * positions and angles. StartLevel3 and the local StartPlay are called in that order. The first
 * marks the stove tip as done, so no tip popup holds play back. The second clicks Start and steps
 * frames until gameStarted turns true or game time reaches ten seconds.
 */
using UnityEngine;
using Xunit;

// Level objects that move on their own: level 3's cucumber slides along its two-point path (basicMovement) and its
// garlic turns by tweens (basicRotation) with its label kept upright (stopRotation); a kinematic body spinning and one
// orbiting a centre (basicRotationV2). All of them hold still until play starts (outside a level, until switched on).
public class MovementTests : TestBase
{
    static basicSettings StartLevel3(System.Action build = null)
    {
        PlayerPrefs.SetInt("completedDeathTrapTutorial", 1);
        EnterLevel(3);
        if (build != null) EngineHost.Build(build);
        Do("wait 1");
        return GameObject.Find("GameManager").GetComponent<basicSettings>();
    }

    static void StartPlay(basicSettings settings)
    {
        Do("click objectiveStartButton");
        while (!settings.gameStarted && Time.time < 10) EngineHost.Frame();
    }

    [Fact]
    public void TheLayoutsCucumberSlidesAndGarlicTurnsOncePlayStartsWithItsLabelUpright()
    {
        var settings = StartLevel3();
        var cucumber = GameObject.Find("Cucumber").transform;
        var garlic = GameObject.Find("Garlic").transform;
        var label = garlic.Find("label");
        Assert.Equal(new Vector3(1.5f, 1.5f, 0), cucumber.localPosition);
        Assert.Equal(0f, garlic.eulerAngles.z, 3);

        StartPlay(settings);
        Assert.Equal(new Vector3(1.5f, 1.5f, 0), cucumber.localPosition);
        Assert.Equal(0f, garlic.eulerAngles.z, 3);
        // Times start at -1 to mean "not yet seen"; the turn total and the largest drift and tilt
        // start at 0.
        float reachedEnd = -1, backAtStart = -1, turned = 0, lastZ = 0, off = 0, tilt = 0;
        for (float t0 = Time.time; Time.time < t0 + 3.5f; EngineHost.Frame())
        {
            float x = cucumber.localPosition.x;
            // The first frame past 2.69 counts as reaching the far end. The return is looked for
            // only after that, as x drops below 1.51, just above the 1.5 start.
            if (reachedEnd < 0 && x > 2.69f) reachedEnd = Time.time - t0;
            if (reachedEnd >= 0 && backAtStart < 0 && x < 1.51f) backAtStart = Time.time - t0;
            float z = garlic.eulerAngles.z;
            // Adds this frame's angle change, wrapped into -180..180. For example, z going from
            // 350 to 10 gives ((10 - 350 + 540) % 360) - 180 = 20, not -340.
            turned += ((z - lastZ + 540f) % 360f) - 180f;
            lastZ = z;
            off = Mathf.Max(off, Mathf.Abs(cucumber.localPosition.y - 1.5f));
            // Folds the label's angle into -180..180, so 359 counts as a tilt of 1: (359 + 180) %
            // 360 - 180 = -1.
            tilt = Mathf.Max(tilt, Mathf.Abs(((label.eulerAngles.z + 180f) % 360f) - 180f));
        }
        Assert.InRange(reachedEnd, 1.4f, 1.6f);
        Assert.InRange(backAtStart, 2.9f, 3.1f);
        Assert.InRange(turned, 190f, 230f); // 60 degrees a second, one third of a turn after another
        Assert.Equal(0f, off, 3);           // the cucumber keeps to its path
        Assert.InRange(tilt, 0f, 1.01f);    // the label upright, but for the garlic's turn in the frame (1 degree)
        NoScriptErrors();
    }

    [Fact]
    public void SpinningAndOrbitingBodiesTurnAtTheirSpeedsWithLabelsUpright()
    {
        GameObject centre = null, orbiter = null, wheel = null, label = null;
        var settings = StartLevel3(() =>
        {
            // The centre gets no Rigidbody2D here, yet after play one is expected on it,
            // kinematic.
            centre = new GameObject("orbitCentre");
            orbiter = new GameObject("orbitingPlatform");
            orbiter.transform.position = new Vector3(3f, 0, 0);
            orbiter.AddComponent<Rigidbody2D>();
            var orbit = orbiter.AddComponent<basicRotationV2>();
            orbit.isRotateAround = true;
            orbit.centerPointObject = centre;
            orbit.rotateAroundSpeed = 90f;
            wheel = new GameObject("spinningWheel");
            wheel.transform.position = new Vector3(-3f, -4f, 0);
            wheel.AddComponent<Rigidbody2D>();
            var spin = wheel.AddComponent<basicRotationV2>();
            spin.isSelfRotate = true;
            spin.selfRotateIsClockwise = true;
            spin.selfRotateSpeed = 90f;
            wheel.AddComponent<stopRotation>();
            label = new GameObject("label");
            label.transform.SetParent(wheel.transform, false);
        });
        Assert.Equal(new Vector3(3f, 0, 0), orbiter.transform.position);
        Assert.Equal(0f, wheel.transform.eulerAngles.z, 3);

        StartPlay(settings);
        Do("wait 1");
        Assert.True(centre.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(3f, orbiter.transform.position.magnitude, 2);
        // At 90 degrees a second, one second carries the orbiter from angle 0 at (3, 0) to about
        // 90, still at radius 3.
        Assert.InRange(Mathf.Atan2(orbiter.transform.position.y, orbiter.transform.position.x) * Mathf.Rad2Deg, 80f, 100f);
        // Clockwise 90 degrees in one second is -90, which eulerAngles reports as 270.
        Assert.InRange(wheel.transform.eulerAngles.z, 260f, 280f); // clockwise: -90
        Assert.Equal(0f, label.transform.eulerAngles.z, 3);
        Assert.Equal(new Vector3(-3f, -4f, 0), wheel.transform.position);
        NoScriptErrors();
    }

    [Fact]
    public void OutsideALevelABodyWaitsForItsSwitchWithoutErrors()
    {
        GameObject wheel = null;
        StartIn("01_MainMenu");         // no GameManager: no game start to turn it on
        EngineHost.Build(() =>
        {
            wheel = new GameObject("spinningWheel");
            wheel.AddComponent<Rigidbody2D>();
            var spin = wheel.AddComponent<basicRotationV2>();
            spin.isSelfRotate = true;
            spin.selfRotateSpeed = 90f;
        });
        Do("wait 1");
        // With no game start after a full second, the wheel has not turned at all.
        Assert.Equal(0f, wheel.transform.eulerAngles.z, 3);
        NoScriptErrors();
    }
}
