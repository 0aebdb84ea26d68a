using UnityEngine;
using Xunit;

// C1: level objects that move on their own: an ingredient tweened along a looping path (basicMovement), one spun by
// tweens (basicRotation), a kinematic body spinning and one orbiting a centre (basicRotationV2), labels kept upright
// (stopRotation). All of them hold still until play starts.
public class MovementTests : TestBase
{
    static GameObject StartLevelWith(System.Action<Transform> build)
    {
        StartIn("03_Level");
        EngineHost.Build(() => build(GameObject.Find("Ingredients").transform));
        Do("wait 2");
        return GameObject.Find("GameManager");
    }

    [Fact]
    public void MovingAndSpinningIngredientsStartWithPlayAndKeepLooping()
    {
        GameObject mover = null, spinner = null;
        var gm = StartLevelWith(ingredients =>
        {
            // an ingredient of the level layout with a path, as the game's levels place them (Prefabs.Ingredient)
            mover = Prefabs.Ingredient("Corn", ingredients, -4f, 6f);
            mover.AddComponent<basicMovement>().movePath = new[] { new Vector3(-4f, 6f, 0), new Vector3(-2f, 6f, 0) };
            mover.GetComponent<basicMovement>().moveDur = 1f;
            spinner = Prefabs.Ingredient("Onions", ingredients, 4f, 6f);
            spinner.AddComponent<basicRotation>().speed = 1f;
        });
        Assert.Equal(new Vector3(-4f, 6f, 0), mover.transform.localPosition);
        Assert.Equal(0f, spinner.transform.eulerAngles.z, 3);

        Do("click objectiveStartButton");
        while (!gm.GetComponent<basicSettings>().gameStarted && Time.time < 10) EngineHost.Frame();
        float reachedEnd = -1, backAtStart = -1, turned = 0, lastZ = spinner.transform.eulerAngles.z;
        for (float t0 = Time.time; Time.time < t0 + 2.5f; EngineHost.Frame())
        {
            float x = mover.transform.localPosition.x;
            if (reachedEnd < 0 && x > -2.01f) reachedEnd = Time.time - t0;
            if (reachedEnd >= 0 && backAtStart < 0 && x < -3.99f) backAtStart = Time.time - t0;
            float z = spinner.transform.eulerAngles.z;
            turned += ((z - lastZ + 540f) % 360f) - 180f;
            lastZ = z;
        }
        Assert.InRange(reachedEnd, 0.9f, 1.1f);
        Assert.InRange(backAtStart, 1.9f, 2.1f);
        Assert.InRange(turned, 280f, 320f); // 120 degrees a second, one tween after another
        NoScriptErrors();
    }

    [Fact]
    public void SpinningAndOrbitingBodiesTurnAtTheirSpeedsWithLabelsUpright()
    {
        GameObject centre = null, orbiter = null, wheel = null, label = null;
        var gm = StartLevelWith(_ =>
        {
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

        Do("click objectiveStartButton");
        while (!gm.GetComponent<basicSettings>().gameStarted && Time.time < 10) EngineHost.Frame();
        Do("wait 1");
        Assert.True(centre.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(3f, orbiter.transform.position.magnitude, 2);
        Assert.InRange(Mathf.Atan2(orbiter.transform.position.y, orbiter.transform.position.x) * Mathf.Rad2Deg, 80f, 100f);
        Assert.InRange(wheel.transform.eulerAngles.z, 260f, 280f); // clockwise: -90
        Assert.Equal(0f, label.transform.eulerAngles.z, 3);
        Assert.Equal(new Vector3(-3f, -4f, 0), wheel.transform.position);
        NoScriptErrors();
    }
}
