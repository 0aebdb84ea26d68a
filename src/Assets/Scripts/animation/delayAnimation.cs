using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class delayAnimation : MonoBehaviour
{
    public int minDelayTime;
    public int maxDelayTime;
    public string objectType;
    public string notes = "objectType: backgroundAsset ; ingredientObj";

    // Use this for initialization
    void Start()
    {
        // Keeps the range from being inverted; equal bounds give a fixed delay.
        if (minDelayTime > maxDelayTime)
        {
            maxDelayTime = minDelayTime;
        }
        triggerAnimation();
    }

    //Decide the AC type is for background asset or ingredient
    public void triggerAnimation()
    {
        // The int overload of Random.Range excludes the maximum, hence +1; min 2 and max 5 give 2
        // to 5 seconds.
        int waitTime = (Random.Range(minDelayTime, maxDelayTime + 1));
        // "ingredientObj" and unknown types start no coroutine, so the loop ends for them.
        switch (objectType)
        {
            case "backgroundAsset":
                StartCoroutine(backgroundAnimation(waitTime));
                break;
            case "ingredientObj":
                break;
            case "collectorObj":
                StartCoroutine(collectorAnimation(waitTime));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each coroutine calls triggerAnimation at its end, repeating forever with a new random delay
    /// per cycle.
    /// </summary>
    IEnumerator backgroundAnimation(int waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        Animator[] childrenAnimator = GetComponentsInChildren<Animator>();
        foreach (Animator childrenAC in childrenAnimator)
        {
            if (!childrenAC.GetComponent<Animator>().enabled)
            {
                childrenAC.GetComponent<Animator>().enabled = true;
            }   
            else 
            { 
                //restart animation by setting the active gameObject to active/unactive
                childrenAC.gameObject.SetActive(false);
                childrenAC.gameObject.SetActive(true);
            }
        }
        triggerAnimation();
    }

    IEnumerator ingredientAnimation(int waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        //ingredient object is not using animator at the root and don't have the need to activateIngredient by bulk
        triggerAnimation();
    }

    IEnumerator collectorAnimation(int waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        if (!GetComponent<Animator>().enabled)
        {
            GetComponent<Animator>().enabled = true;
        }
        else
        {
            //restart animation by setting the active gameObject to active/unactive
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
        // Deactivating the object stops its coroutines, so the loop must be restarted here after
        // reactivation.
        triggerAnimation();
    }
}
