/*
 * Builds small scenes by hand inside EngineHost.Build, advances simulated time with EngineHost.Run
 * and checks animator state, scale, rotation, activity and destruction at chosen moments. The Run
 * calls add up within a fact, so Run(0.2f) after Run(1.9f) checks the scene 2.1 seconds in.
 */
using UnityEngine;
using Xunit;

// Idle animations replayed at intervals (delayAnimation), the cover fade (coverFadeEffect), the pop-in burst
// (enlargeFadeout), the spin-and-shrink (scaleDownRotate) and the delayed reveal (testCountDown), each on an object
// of its own (nothing in the game's scripts places them).
public class AnimationTests : TestBase
{
    /// <summary>
    /// Makes a GameObject whose Animator plays one 4-second idle clip, so normalizedTime is the
    /// elapsed seconds over 4 (1.9 s gives 0.475). Passing false to SetParent keeps its local
    /// placement under the parent. Passing enabled as false leaves the animator off until a script
    /// turns it on.
    /// </summary>
    static Animator Animated(string name, Transform parent, bool enabled)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController(name, new AnimationClip(name + "_idle", 4f));
        animator.enabled = enabled;
        return animator;
    }

    [Fact]
    public void IdleAnimationsStartAfterTheDelayThenReplayEachTime()
    {
        Animator asleep = null, awake = null, collector = null;
        EngineHost.Build(() =>
        {
            var scenery = new GameObject("scenery");
            var idle = scenery.AddComponent<delayAnimation>();
            idle.objectType = "backgroundAsset";
            idle.minDelayTime = idle.maxDelayTime = 2;
            asleep = Animated("plant", scenery.transform, false);
            awake = Animated("lamp", scenery.transform, true);
            collector = Animated("23_Pan1", null, false);
            var cooker = collector.gameObject.AddComponent<delayAnimation>();
            cooker.objectType = "collectorObj";
            cooker.minDelayTime = 3;
            cooker.maxDelayTime = 1; // a max below the min is raised to it
        });

        // At 1.9 s the 2-second delay has not passed, so the disabled plant is still off. The
        // already running lamp is 1.9/4 = 0.475 through its clip.
        EngineHost.Run(1.9f);
        Assert.False(asleep.enabled);
        Assert.True(awake.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f);
        // At 2.1 s the plant has been switched on and the lamp restarted within the last 0.2 s.
        // The collector, whose delay is at least 3 s, is still off.
        EngineHost.Run(0.2f);
        Assert.True(asleep.enabled);
        Assert.True(awake.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.05f);
        Assert.False(collector.enabled);
        // At 3.1 s the collector's 3-second delay has passed.
        EngineHost.Run(1f);
        Assert.True(collector.enabled);
        // At 6.1 s both clips are under 0.05, that is under 0.2 s in. So the plant restarted at 6
        // s (its third 2-second interval) and the collector at 6 s (its second 3-second interval).
        EngineHost.Run(3f);
        Assert.True(asleep.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.05f);
        Assert.True(collector.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.05f);
        NoScriptErrors();
    }

    [Fact]
    public void CoverFadeSwapsToTheFadeItIsAskedFor()
    {
        coverFadeEffect cover = null;
        EngineHost.Build(() =>
        {
            var go = new GameObject("cover");
            go.AddComponent<Animator>();
            cover = go.AddComponent<coverFadeEffect>();
            cover.fadeInController = new RuntimeAnimatorController("coverFadeIn", new AnimationClip("fadeIn", 0.5f));
            cover.fadeOutController = new RuntimeAnimatorController("coverFadeOut", new AnimationClip("fadeOut", 0.5f));
        });
        var animator = cover.GetComponent<Animator>();

        // No time is run here, so the switch to the requested controller must take effect within
        // the triggerFade call itself. The check reads the current state's clip name.
        cover.triggerFade(false);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("fadeOut"));
        cover.triggerFade(true);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("fadeIn"));
    }

    [Fact]
    public void BurstGrowsThenFadesAndSpinnerShrinksAway()
    {
        GameObject burst = null, spinner = null;
        EngineHost.Build(() =>
        {
            burst = new GameObject("burst");
            burst.AddComponent<Animator>().enabled = false;
            var pop = burst.AddComponent<enlargeFadeout>();
            pop.minimumEnlargeSize = pop.maximumEnlargeSize = 1.5f;
            pop.enlargeSpeed = 3f;
            pop.delayCountDown = 0.5f;
            pop.delayDestroy = 0.5f;
            spinner = new GameObject("spinner");
            spinner.AddComponent<scaleDownRotate>().clockwise = true;
        });

        // At 0.25 s the burst has grown only part way toward 1.5, and the spinner has not started
        // shrinking.
        EngineHost.Run(0.25f);
        Assert.InRange(burst.transform.localScale.x, 0.6f, 0.9f);
        Assert.Equal(1f, spinner.transform.localScale.x);
        // At 0.75 s the burst has reached about 1.5 with its animator still off. The spinner is
        // part shrunk and turned.
        EngineHost.Run(0.5f);
        Assert.InRange(burst.transform.localScale.x, 1.5f, 1.6f);
        Assert.False(burst.GetComponent<Animator>().enabled);
        Assert.InRange(spinner.transform.localScale.x, 0.3f, 0.7f);
        Assert.InRange(spinner.transform.eulerAngles.z, 200f, 300f); // 1000 degrees a second since 0.5 s
        // At 1.25 s the burst's animator is back on and the spinner has been destroyed. Comparing
        // with == null goes through the engine's null check, which is true for a destroyed object.
        EngineHost.Run(0.5f);
        Assert.True(burst.GetComponent<Animator>().enabled);
        Assert.True(spinner == null);
        // At 1.75 s the burst object itself has been destroyed.
        EngineHost.Run(0.5f);
        Assert.True(burst == null);
        NoScriptErrors();
    }

    [Fact]
    public void GrandchildrenAreRevealedAfterSevenSeconds()
    {
        GameObject hidden = null;
        EngineHost.Build(() =>
        {
            var root = new GameObject("reveal");
            root.AddComponent<testCountDown>();
            var group = new GameObject("group");
            group.transform.SetParent(root.transform, false);
            hidden = new GameObject("star");
            hidden.transform.SetParent(group.transform, false);
            hidden.SetActive(false);
        });

        // The checks at 6.9 s (still hidden) and 7.1 s (shown) bracket the seven-second reveal.
        // The star sits two levels below the object holding testCountDown, under group.
        EngineHost.Run(6.9f);
        Assert.False(hidden.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(hidden.activeSelf);
    }
}
