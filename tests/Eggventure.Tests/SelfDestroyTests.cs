/*
 * Checks the game's self-destroy components on small scenes made in EngineHost.Build, then steps
 * simulated time with EngineHost.Run. Unity's overloaded null comparison reports a destroyed
 * GameObject as null, so the references captured in the build lambda are checked between runs to
 * bound when each object goes.
 */
using UnityEngine;
using Xunit;

// The self-destroy helpers, each on an object of its own as the game places them.
public class SelfDestroyTests : TestBase
{
    [Fact]
    public void AutoDestroyAndCountDownRemoveTheirObjectAfterTheirDelay()
    {
        GameObject timed = null, counted = null;
        EngineHost.Build(() =>
        {
            timed = new GameObject("effect");
            timed.AddComponent<auto_Destroy>().timer = 1;
            counted = new GameObject("popText");
            var countDown = counted.AddComponent<selfDestroyCountDown>();
            countDown.animationLength = 0.5f;
            countDown.delayDestory = 0.25f;
        });

        // Neither object is gone at 0.6 s. By 0.9 s the count-down object is gone: 0.5
        // animationLength plus 0.25 delayDestory gives the logged 0.75. By 1.1 s the timer of 1
        // has also removed the auto_Destroy object.
        EngineHost.Run(0.6f);
        Assert.True(timed != null && counted != null);
        EngineHost.Run(0.3f);
        Assert.True(counted == null);
        Assert.True(timed != null);
        EngineHost.Run(0.2f);
        Assert.True(timed == null);
        Assert.Contains("delaySeconds = 0.75", logs);
    }

    [Fact]
    public void OneShotParticleWaitsItsDurationAndLifetimeThenGoes()
    {
        GameObject looping = null, oneShot = null;
        EngineHost.Build(() =>
        {
            looping = new GameObject("smoke");
            looping.AddComponent<ParticleSystem>().loop = true;
            looping.AddComponent<testParticle>();
            oneShot = new GameObject("spark");
            var ps = oneShot.AddComponent<ParticleSystem>();
            ps.startLifetime = 0.5f;
            ps.duration = 2f;
            oneShot.AddComponent<testParticle>();
        });

        EngineHost.Run(2.4f);           // the last particle, sent at the end of the 2 s, lives 0.5 s
        Assert.True(oneShot != null);
        // By 2.6 s the one-shot's 2 + 0.5 = 2.5 s has passed. The looping system has no end, so it
        // is still there.
        EngineHost.Run(0.2f);
        Assert.True(oneShot == null);
        Assert.True(looping != null);
    }

    [Fact]
    public void SignalledObjectAndKillZoneVictimAreDestroyed()
    {
        GameObject flagged = null, egg = null;
        EngineHost.Build(() =>
        {
            flagged = new GameObject("cover");
            flagged.AddComponent<selfDestroy>();
            var zone = new GameObject("killZone");
            // The kill zone is a 10 by 1 box at the origin. The egg starts 3 units above it with a
            // Rigidbody2D, so it falls into the box during the 1.5 s of runs.
            zone.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
            zone.AddComponent<destroyedImmediately>();
            egg = new GameObject("ball");
            egg.transform.position = new Vector3(0, 3, 0);
            egg.AddComponent<CircleCollider2D>();
            egg.AddComponent<Rigidbody2D>();
        });

        EngineHost.Run(0.5f);
        Assert.True(flagged != null);
        // The first half second shows that selfDestroy leaves its object alone until
        // triggerDestroy is set.
        flagged.GetComponent<selfDestroy>().triggerDestroy = true;
        EngineHost.Run(1f);
        Assert.True(flagged == null);
        Assert.True(egg == null);
        Assert.Contains("collision detected", logs);
    }

    [Fact]
    public void DestroyedIngredientMarkerRisesThenGoes()
    {
        // Made directly rather than in EngineHost.Build. The marker should be near y = 3 after 1 s
        // and gone, with its object, by 1.6 s.
        var spawner = new GameObject("iconSpawner");
        var icon = spawner.AddComponent<destroyedObjIcon>();
        EngineHost.Run(1f);
        Assert.InRange(spawner.transform.position.y, 2.5f, 3.5f);
        EngineHost.Run(0.6f);
        Assert.True(icon == null && spawner == null);
    }
}
