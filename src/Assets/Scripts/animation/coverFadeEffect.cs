/*
 * Swaps the Animator's controller between a fade-in and a fade-out controller on request.
 */
using UnityEngine;

public class coverFadeEffect : MonoBehaviour
{
    public RuntimeAnimatorController fadeInController;
    public RuntimeAnimatorController fadeOutController;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void triggerFade(bool triggerFadeIn)
    {
        // The swap only happens when the controller differs, so repeating the same direction
        // leaves a running fade untouched.
        if (triggerFadeIn && GetComponent<Animator>().runtimeAnimatorController != fadeInController)
        {
            GetComponent<Animator>().runtimeAnimatorController = null;
            GetComponent<Animator>().runtimeAnimatorController = fadeInController;
        }
        else if (!triggerFadeIn && GetComponent<Animator>().runtimeAnimatorController != fadeOutController)
        {
            GetComponent<Animator>().runtimeAnimatorController = null;
            GetComponent<Animator>().runtimeAnimatorController = fadeOutController;
        }
    }
}
