/*
 * Makes a collectible power-up act when a ball or an explosive enters its trigger. The type string
 * selects the effect. Chili and Explosion wait delayTriggerSec and then spawn an explosion object
 * from prefabManager. Enlarge flags the touching ball to grow, and Split clones the touching ball
 * and registers the clone with ballManager. isTriggered lets each object act at most once, and a
 * haptic pulse whose strength Start derives from the type may play. Every effect ends in
 * destroySelf, which counts the pickup in ballManager and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class powerUpObj : MonoBehaviour
{
    // triggers powerUp objects
    public enum vibrateStrengths
    {
        none,
        vibration,
        lighter,
        light,
        medium,
        heavy
    }
    // reference other objects///
    ScriptManager scriptManagerScript;
    prefabManager prefabManagerScript;
    tempSave tempSaveScript;
    GameObject chosenObj;
    /// <summary>
    /// Set by the first effect, so later contacts are ignored, including contacts during an
    /// explosion's delay.
    /// </summary>
    public bool isTriggered;
    public string[] powerUpChoices = new string[] { "Chili", "Enlarge", "Explosion", "Split" };
    public string powerUpName;
    public string powerUpType;
    /// <summary>
    /// When true, checkExplosion does nothing, so Chili and Explosion objects do not go off on
    /// contact.
    /// </summary>
    public bool buff;
    /// <summary>
    /// Seconds between contact and the explosion, for the Chili and Explosion types.
    /// </summary>
    public float delayTriggerSec;

    // variables
    string otherObjSpriteName = "ce0";
    string verticalChiliObjSpriteName = "ve0";
    string horizontalChiliObjSpriteName = "he0";
    SpriteRenderer spriteRendererScript;

    // reference other objects //
    GameObject ballManagerObj;
    ballManager ballManagerScript;
    HapticBridge hapticBridgeComponent;
    public vibrateStrengths vibrateStrength;

    private void Awake()
    {
        // Expects GameManager, tempSaveObj and balls objects in the scene. The haptic reference is
        // read from ScriptManager at this moment; if it is null then, triggerVibration logs and
        // skips every pulse.
        scriptManagerScript = GameObject.Find("GameManager").GetComponent<ScriptManager>();
        prefabManagerScript = scriptManagerScript.prefabManagerScript;
        GameObject tempSaveObj = GameObject.Find("tempSaveObj");
        tempSaveScript = tempSaveObj.GetComponent<tempSave>();
        // reference other objects//
        ballManagerObj = GameObject.Find("balls");
        ballManagerScript = ballManagerObj.GetComponent<ballManager>();
        hapticBridgeComponent = scriptManagerScript.hapticBridgeComponent;
    }

    private void Start() {
        
        // Renames the object to its type, or to a placeholder when the type is empty;
        // triggerVibration includes this name in its log lines.
        if (string.IsNullOrEmpty(powerUpType)) {
            gameObject.name = "__missingPowerTypeData__";
        } else {
            gameObject.name = powerUpType;
        }
        setHapticVibration();
    }
    
    void setHapticVibration() {
        // Only the four known types set a strength. Any other type keeps the value set in the
        // inspector.
        switch (powerUpType)
        {
            case "Chili":
                vibrateStrength = vibrateStrengths.medium;
                break;
            case "Enlarge":
                vibrateStrength = vibrateStrengths.heavy;
                break;
            case "Explosion":
                vibrateStrength = vibrateStrengths.heavy;
                break;
            case "Split":
                vibrateStrength = vibrateStrengths.medium;
                break;
            default:
                break;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // && binds tighter than ||, so this reads as (ball and not triggered) or (explosive and
        // not triggered).
        if (other.tag == "ball" && !isTriggered || other.tag == "explosive" && !isTriggered)
        {
            // Chili and Explosion react to both tags. Enlarge and Split react only to balls, so an
            // explosive touching them reaches the final log branch.
            if (powerUpType == "Chili")
            {
                Debug.Log("Explosive");
                checkExplosion();
            }
            else if (powerUpType == "Explosion")
            {
                Debug.Log("Explosive");
                checkExplosion();
            }
            else if (powerUpType == "Enlarge" && other.tag == "ball")
            {
                Debug.Log("Enlarge");
                isTriggered = true;
                ballProperties otherBallProperties = other.GetComponent<ballProperties>();
                // if ball not enlarged yet, then enlarge it //
                if (!otherBallProperties.enlarged)
                {
                    triggerVibration();
                    otherBallProperties.triggerEnlarge = true;
                    otherBallProperties.enlarged = true;
                }
                else
                {
                    Debug.Log("default size = " + otherBallProperties.defaultSize);
                    Debug.Log("current size = " + otherBallProperties.transform.localScale.x)   ;
                    Debug.Log("already enlarged");
                }
                destroySelf();
            }
            else if (powerUpType == "Split" && other.tag == "ball")
            {
                triggerVibration();
                // check if ball has been triggered before //
                isTriggered = true;
                // The clone is added to ballList so ballManager tracks it like any other ball,
                // alongside the raised ball count.
                ballManagerScript.ballNumOnScene += 1;
                // Instantiate copies the touching ball with its components and their current field
                // values, placed at the power-up's position.
                GameObject ball = Instantiate(other.gameObject, transform.position, Quaternion.identity);
                ballProperties ballPropertiesScript = ball.GetComponent<ballProperties>();
                ballManagerScript.ballList.Add(ball);
                ballPropertiesScript.splitBall = true;
                ball.name = "split ball";
                destroySelf();
            }
            else
            {
                Debug.Log("error: powerUpObj script");
            }
        }
    }

    void triggerVibration() {
    // -- vibration
        if (vibrateStrength != vibrateStrengths.none)    {
            if (hapticBridgeComponent == null)  {
                Debug.Log("ERROR - platformProperties: unable to find hapticBridge component");
                return;
            }
            if (vibrateStrength == vibrateStrengths.vibration)  {
                if (PlayerPrefs.GetInt("Vibration") == 1)   {
                    Handheld.Vibrate();
                }
            }
            else if (vibrateStrength == vibrateStrengths.lighter)    {
                Debug.Log(gameObject.name + " lighter vibration");
                hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.lighter);
            }
            else if (vibrateStrength == vibrateStrengths.light)   {
                Debug.Log(gameObject.name + " light vibration");
                hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.light);
            }
            else if (vibrateStrength == vibrateStrengths.medium)   {
                Debug.Log(gameObject.name + " medium vibration");
                hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.medium);
            }
            else if (vibrateStrength == vibrateStrengths.heavy)    {
                Debug.Log(gameObject.name + " heavy vibration");
                hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.heavy);
            }
        }
    }

    public void checkExplosion()
    {
        // Marks the object as triggered before the delay, so overlapping contacts start only one
        // coroutine.
        if (!isTriggered && !buff)
        {
            isTriggered = true;
            StartCoroutine(triggerExplosion(delayTriggerSec));
        }
    }

    IEnumerator triggerExplosion(float seconds)
    {
        // Chili and Explosion objects are destroyed after their effect. Any other type reaching
        // here stays in place and stays triggered.
        yield return new WaitForSeconds(seconds);
        if (powerUpType == "Chili")
        {
            getChiliExplosionObj();
            triggerVibration();
            destroySelf();
        }
        else if (powerUpType == "Explosion")
        {
            getCircularExplosionObj();
            triggerVibration();
            destroySelf();
        }
    }
    void getChiliExplosionObj()
    {
        // Gets a crossExplosion object from prefabManager at this position and starts it through
        // its chili component.
        GameObject explosionObj = prefabManagerScript.useObject(prefabManagerScript.crossExplosion, prefabManagerScript.crossExplosionAnimeList, transform.position, "Animation", false);
        explosionObj.GetComponent<chili>().triggerChili();
    }

    void getCircularExplosionObj()
    {
        GameObject explosionObj = prefabManagerScript.useObject(prefabManagerScript.circularExplosion, prefabManagerScript.circularExplosionAnimeList, transform.position, "Animation", false);
        explosionObj.GetComponent<explosion>().triggerExplosion();
    }

    void destroySelf()
    {
        // Every used power-up counts toward powerUpCollected, explosions included.
        ballManagerScript.powerUpCollected += 1;
        Destroy(gameObject);
    }
}
