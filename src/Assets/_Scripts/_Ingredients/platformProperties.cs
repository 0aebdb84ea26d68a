/*
 * Gives a platform its feedback for ball hits. Start picks a collide sound and haptic strength
 * from objectID, then caches the sfxController and the GameManager's HapticBridge. On each
 * collision with an object tagged "ball" it plays the sound, fires an iOS haptic impact of the
 * chosen strength, takes one health from breakable platforms and restarts or enables the collide
 * animation. Health below 1 destroys the platform.
 */
using UnityEngine;

public class platformProperties : MonoBehaviour
{
    public string objectName;
    public string objectID;
    public int health = 1;
    public bool breakable;

    public RuntimeAnimatorController collideAnime;

    public sfxController sfxControllerScript;
    HapticBridge hapticBridgeComponent;

    public collideSounds collideSound;
    public vibrateStrengths vibrateStrength;

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Sound is chosen by ID: an exact "51_BreadA" match gives bread, and any ID containing
        // "wood" or "Wood" gives wood; otherwise the inspector value stays.
        if (objectID == "51_BreadA")
        {
            collideSound = collideSounds.bread;
        }

        if (objectID.Contains("wood") || objectID.Contains("Wood"))
        {
            collideSound = collideSounds.wood;
        }

        sfxControllerScript = GameObject.Find("sfxController").GetComponent<sfxController>();

        hapticBridgeComponent = GameObject.Find("GameManager").GetComponent<HapticBridge>();
        setHapticVibration();
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "ball")
        {
            triggerSound();

            // none is the enum's zero value, so it skips haptics.
            if (vibrateStrength != 0)
            {
                // A missing HapticBridge returns early, which also skips the health loss and
                // animation below.
                if (hapticBridgeComponent == null)
                {
                    Debug.Log("ERROR - platformProperties: unable to find hapticBridge component");
                    return;
                }


                if (vibrateStrength == vibrateStrengths.light)
                {
                    hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.light);
                }
                else if (vibrateStrength == vibrateStrengths.medium)
                {
                    hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.medium);
                }
                else if (vibrateStrength == vibrateStrengths.heavy)
                {
                    hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.heavy);
                }
            }

            if (breakable)
            {
                // One health per ball hit, whatever the ball's damage.
                loseHealth(1);
            }

            if (GetComponent<Animator>() != null && collideAnime != null)
            {
                if (GetComponent<Animator>().enabled)
                {
                    // Clearing and reassigning the same controller resets the Animator, so the
                    // animation replays from its default state.
                    RuntimeAnimatorController tempController = GetComponent<Animator>().runtimeAnimatorController;
                    GetComponent<Animator>().runtimeAnimatorController = null;
                    GetComponent<Animator>().runtimeAnimatorController = tempController;
                }
                else
                {
                    // A disabled Animator is enabled instead, so the first hit starts the
                    // animation.
                    GetComponent<Animator>().enabled = true;
                }
            }

        }
    }

    void setHapticVibration()
    {
        // Only "51_BreadA" is given a strength here; other IDs keep the inspector value.
        switch (objectID)
        {
            case "51_BreadA":
                vibrateStrength = vibrateStrengths.light;
                break;

            default:
                break;
        }
    }

    public enum collideSounds { noSounds, bread, wood }

    public enum vibrateStrengths { none, light, medium, heavy }

    void loseHealth(int ballDamage)
    {
        // E.g. health 2 means the second hit destroys the platform.
        health -= ballDamage;
        if (health < 1)
        {
            Destroy(gameObject);
        }
    }

    void triggerSound()
    {
        switch (collideSound)
        {
            case collideSounds.bread:
                sfxControllerScript.playSound("BreadCollide");
                break;
            case collideSounds.wood:
                sfxControllerScript.playSound("Collide_Wood");
                break;
            default:
                // Unmatched sounds, including noSounds, only log a message.
                Debug.Log("platformProperties_triggerSound: " + gameObject.name + " has no sounds");
                break;
        }
    }


}
