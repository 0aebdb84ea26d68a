/*
 * Plays a collector's Animator states and counts finished dishes for achievements.
 * triggerAnimation picks the state from targetCollector. A call with triggerAllAnimation false
 * plays the short loop, or for the oven with ingredients collected, a flash. A call with true
 * plays the dish animation and adds one to that dish's counter on collectorManager. resetAnimation
 * raises basicAnimationInPlay or fullAnimationInPlay for a clip's length, and those flags stop a
 * second loop, or any new animation, from starting over one still playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class collectorAnime : MonoBehaviour
{
    public enum AnimationType
    {
        none,
        eggStand,
        Oven,
        Pan_Sausage,
        Pan_Soup,
        Pan_Bacon,
        Pan_HashBrown,
        Toaster
    }

    /// <summary>
    /// Selects which switch case triggerAnimation runs; none falls to the default branch, which
    /// only logs.
    /// </summary>
    [Tooltip("Trigger Override")]
    public AnimationType targetCollector;

    public bool triggerOn;
    /// <summary>
    /// True while a loop or the oven flash plays; it blocks another loop but not a dish animation
    /// or the oven flash.
    /// </summary>
    public bool basicAnimationInPlay;
    /// <summary>
    /// True while a dish animation plays; it blocks every branch of triggerAnimation, so a counter
    /// can rise at most once per dish animation.
    /// </summary>
    public bool fullAnimationInPlay;

    private Animator animatorComponent;
    private collectorManager collectorManagerComponent;

    private void Start()
    {
        animatorComponent = GetComponent<Animator>();
        // Needs an active GameObject named collectors holding the collectorManager whose meal
        // counters are incremented below.
        collectorManagerComponent = GameObject.Find("collectors").GetComponent<collectorManager>();
    }

    // Detect If The Animation Target Met The Condition
    // If it doesn't meet the condition, no animation, else, trigger that animation
    public void triggerAnimation(bool triggerAllAnimation, bool collectedTargetIngredients)
    {
        // Turns the Animator back on if it was disabled, so the requested state can play.
        if (animatorComponent.enabled == false)
            animatorComponent.enabled = true;

        if (fullAnimationInPlay == false)
        {
            // Every case reads the same two inputs; only the state names and the counter differ
            // from one collector to the next, apart from the oven's extra flash branch.
            switch (targetCollector)
            {
                case AnimationType.eggStand:
                    if (triggerAllAnimation == false)
                    {
                        if (basicAnimationInPlay == false)
                        {
                            animatorComponent.Play("23-egg-stand-anim");
                            basicAnimationInPlay = true;
                            // Each wait uses the length of the controller's first clip, whichever
                            // state was played, so the flags clear after that clip's duration.
                            StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                        }
                    }
                    else
                    {
                        // A dish animation is not gated by basicAnimationInPlay, so it can start
                        // over a running loop; its counter rises on every call that gets past the
                        // fullAnimationInPlay check.
                        animatorComponent.Play("23_EggStand_dishes");
                        StartCoroutine(resetAnimation(false, animatorComponent.runtimeAnimatorController.animationClips[0].length));

                        // Add Animation Count, AKA Meal Count
                        collectorManagerComponent.boiledEggCooked += 1;
                    }
                    break;
                case AnimationType.Oven:
                    if (triggerAllAnimation == false)
                    {
                        // For the oven, collected ingredients play a flash instead of the loop,
                        // and the flash ignores basicAnimationInPlay.
                        if (collectedTargetIngredients == false)
                        {
                            if (basicAnimationInPlay == false)
                            {
                                animatorComponent.Play("oven-loop-Animation");
                                // basicAnimationInPlay is set by resetAnimation itself, so the
                                // oven branches need not set it before starting the coroutine.
                                StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                            }
                        }
                        else
                        {
                            animatorComponent.Play("23_Oven1_Flash");
                            StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                        }
                    }
                    else
                    {
                        animatorComponent.Play("23_Oven1_Dishes");
                        StartCoroutine(resetAnimation(false, animatorComponent.runtimeAnimatorController.animationClips[0].length));

                        // Add Animation Count, AKA Meal Count
                        collectorManagerComponent.pizzaCooked += 1;
                    }
                    break;
                case AnimationType.Pan_Sausage:
                    if (triggerAllAnimation == false)
                    {
                        if (basicAnimationInPlay == false)
                        {
                            animatorComponent.Play("pan1-loop-Animation");
                            StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                        }
                    }
                    else
                    {
                        animatorComponent.Play("23_Pan1_dishes");
                        StartCoroutine(resetAnimation(false, animatorComponent.runtimeAnimatorController.animationClips[0].length));

                        // Add Animation Count, AKA Meal Count
                        collectorManagerComponent.friedEggCooked += 1;
                    }
                    break;
                case AnimationType.Pan_Soup:
                    if (triggerAllAnimation == false)
                    {
                        if (basicAnimationInPlay == false)
                        {
                            animatorComponent.Play("23_Pan2-anim");
                            StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                        }
                    }
                    else
                    {
                        animatorComponent.Play("23_pan2_dishes");
                        StartCoroutine(resetAnimation(false, animatorComponent.runtimeAnimatorController.animationClips[0].length));

                        // Add Animation Count, AKA Meal Count
                        collectorManagerComponent.eggSoupCooked += 1;
                    }
                    break;
                case AnimationType.Pan_Bacon:
                    if (triggerAllAnimation == false)
                    {
                        if (basicAnimationInPlay == false)
                        {
                            animatorComponent.Play("23_Pan3-anim");
                            StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                        }
                    }
                    else
                    {
                        animatorComponent.Play("23_Pan3_dishes");
                        StartCoroutine(resetAnimation(false, animatorComponent.runtimeAnimatorController.animationClips[0].length));

                        // Add Animation Count, AKA Meal Count
                        collectorManagerComponent.omeletteCooked += 1;
                    }
                    break;
                case AnimationType.Pan_HashBrown:
                    if (triggerAllAnimation == false)
                    {
                        if (basicAnimationInPlay == false)
                        {
                            animatorComponent.Play("pan4-loop-Animation");
                            StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                        }
                    }
                    else
                    {
                        animatorComponent.Play("23_Pan4_dishes");
                        StartCoroutine(resetAnimation(false, animatorComponent.runtimeAnimatorController.animationClips[0].length));

                        // Add Animation Count, AKA Meal Count
                        collectorManagerComponent.breakfastCooked += 1;
                    }
                    break;
                case AnimationType.Toaster:
                    if (triggerAllAnimation == false)
                    {
                        if (basicAnimationInPlay == false)
                        {
                            animatorComponent.Play("Toast-loop-Animation");
                            StartCoroutine(resetAnimation(true, animatorComponent.runtimeAnimatorController.animationClips[0].length));
                        }
                    }
                    else
                    {
                        animatorComponent.Play("23_Toast_dishes");
                        StartCoroutine(resetAnimation(false, animatorComponent.runtimeAnimatorController.animationClips[0].length));

                        // Add Animation Count, AKA Meal Count
                        collectorManagerComponent.toastCooked += 1;
                    }
                    break;
                // Reached for none or any value without a case; nothing plays and no flag changes.
                default:
                    Debug.Log("collectAnime: ERRORS!");
                    break;
            }
        }
    }

    /// <summary>
    /// Marks the chosen flag, waits waitTime seconds, then clears it; e.g. a 1.2 s clip keeps the
    /// flag up for 1.2 s. If the GameObject is deactivated or destroyed first, the coroutine stops
    /// and the flag stays set.
    /// </summary>
    IEnumerator resetAnimation(bool basicAnimation, float waitTime)
    {
        if (basicAnimation)
            basicAnimationInPlay = true;
        else
            fullAnimationInPlay = true;

        yield return new WaitForSeconds(waitTime);

        if (basicAnimation)
            basicAnimationInPlay = false;
        else
            fullAnimationInPlay = false;
    }
}
