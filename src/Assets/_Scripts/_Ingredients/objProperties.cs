/*
 * Turns a scene object into a hittable ingredient that takes damage, awards score and removes
 * itself when its health runs out. Start caches managers from the GameManager's ScriptManager,
 * registers with the ingredient manager, disables movement and rotation scripts and records the
 * starting pose. Trigger and collision contacts both go to triggerHit, which for a breakable,
 * unprotected object handles ball hits and chili bullet or explosion hits by calling takeDamage,
 * adding a multiplier-based score and opening a short protection window. When health drops below
 * 1, takeDamage does the bookkeeping, then either a timed Invoke or the death and bubble
 * animations end in killIngredient.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class objProperties : MonoBehaviour
{
    private GameObject dummyObject;
    public string objectID;
    public string objectName;
    /// <summary>
    /// Base points for a hit; the awarded amount is this times the ball manager's current
    /// multiplier, e.g. 2 × 1.5 = 3.
    /// </summary>
    public float score = 1;
    /// <summary>
    /// Scratch value holding the score computed for the latest hit.
    /// </summary>
    float comboScore;
    /// <summary>
    /// Lowered by each hit's damage; the object dies once it drops below 1, so the default of 1
    /// dies on any hit of 1 or more.
    /// </summary>
    public int health = 1;
    public int damageToBall;
    /// <summary>
    /// When false, triggerHit ignores every hit.
    /// </summary>
    public bool breakable;
    /// <summary>
    /// When false, Start moves the object to the "ignoreBall" layer.
    /// </summary>
    public bool anyCollisions = true;
    public bool hasHiddenObj;
    public string hiddenObjName;
    public Sprite childSprite;
    public string spriteName;
    private Sprite spriteRendererSprite;
    /// <summary>
    /// After a damage sprite swap, replaces the collider with a new PolygonCollider2D so the
    /// collision shape is rebuilt for the new sprite.
    /// </summary>
    public bool updateCollider;
    /// <summary>
    /// Damage sprites consumed front to back, one per takeDamage call; the list shrinks as it is
    /// used, so once empty the sprite stops changing.
    /// </summary>
    public List<Sprite> objSprites = new List<Sprite>();
    public int spriteNum;
    /// <summary>
    /// Also hides the sprite at Start by zeroing its alpha, and gates triggerRippleAnimation.
    /// </summary>
    public bool hasSpawnBubbleAnime = true;
    public string hitAnimation;
    public List<GameObject> hitAnimationObjs = new List<GameObject>();
    public RuntimeAnimatorController deathAnimation;

    private basicSettings basicSettingsScript;
    private objective objectiveScript;
    private ballManager ballManagerScript;

    /// <summary>
    /// Length of the window after a hit during which triggerHit returns early, so contacts arriving
    /// within it deal no damage and give no score.
    /// </summary>
    float protectionTime = 0.1f;
    public bool isProtected;

    public PhysicsMaterial2D customPhysicsMaterial2D;

    private GameObject tempSaveObj;
    private tempSave tempSaveScript;
    private sceneInfo sceneInfoScript;
    private ScoreManager scoreManagerComponent;
    private prefabManager prefabManagerScript;

    public GameObject rippleObj;
    public float rippleScale = 1.4f;
    public RuntimeAnimatorController loopAnimator;

    /// <summary>
    /// State names hashed once so Play calls take ints.
    /// </summary>
    private int roundBubbleAnimeStartName = Animator.StringToHash("roundishBubbleAnimeStart");
    private int sausageBubbleAnimationName = Animator.StringToHash("bubbleSausage");
    private int foodBounceAnimeName = Animator.StringToHash("food-bounce-anim");

    private Vector2 startingPos;
    private Vector3 startingRot;

    public bool triggerBubble;

    public ScriptManager scriptManagerScript;
    public GameObject ingredientParent;

    private ballProperties ballScript;
    private ScriptManager scriptManagerComponent;

    private GameObject bubbleObj;
    private SpriteRenderer bubbleSpriteRendererComponent;
    private Animator bubbleAnimatorComponent;
    private Color bubbleColor;
    private Animator AnimatorComponent;
    private SpriteRenderer SpriteRendererComponent;

    private textAnimeController textAnimeControllerComponent;
    private sfxController sfxControllerComponent;
    private ingredientManager ingredientManagerComponent;

    private GameObject tempObj;
    private int damage;
     
    private void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        // Start needs scene objects named GameManager, tempSaveObj and sceneInfo; GameObject.Find
        // returns null for a missing name and the GetComponent call on it then throws.
        scriptManagerComponent = GameObject.Find("GameManager").GetComponent<ScriptManager>();
        basicSettingsScript = scriptManagerComponent.basicSettingsScript;
        objectiveScript = scriptManagerComponent.objectiveScript;
        ballManagerScript = scriptManagerComponent.ballManagerScript;
        prefabManagerScript = scriptManagerComponent.prefabManagerScript;
        scoreManagerComponent = scriptManagerComponent.ScoreManagerScript;
        textAnimeControllerComponent = scriptManagerComponent.textAnimeControllerScript;
        sfxControllerComponent = scriptManagerComponent.sfxControllerScript;

        GameObject objParent = GameObject.Find("objs");
        tempSaveObj = GameObject.Find("tempSaveObj");
        tempSaveScript = tempSaveObj.GetComponent<tempSave>();
        ingredientParent = GameObject.Find("ingredientManager");
        // The ingredient manager is optional; without it the object is simply not registered.
        if(ingredientParent != null)
        {
            ingredientParent.GetComponent<ingredientManager>().adjustIngredientList(true, gameObject);
        }

        if (hasSpawnBubbleAnime)
        {
            // Alpha 0 leaves the sprite invisible; nothing in this class restores it.
            this.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
        }

        // Movement and rotation scripts start disabled; this class never re-enables them.
        if (this.GetComponent<basicMovement>() != null)
        { this.GetComponent<basicMovement>().enabled = false; }

        if (this.GetComponent<basicRotation>() != null)
        { this.GetComponent<basicRotation>().enabled = false; }

        // Renames the GameObject to objectID, so later name-based lookups see the ID rather than
        // the clone name.
        this.name = objectID;
        AnimatorComponent = gameObject.GetComponent<Animator>();
        SpriteRendererComponent = gameObject.GetComponent<SpriteRenderer>();

        //get the bubbles
        if (transform.childCount > 0)
        {
            // The bubble must be the first child; triggerAnimation later reads this child's name
            // to choose the round or sausage animation.
            bubbleObj = transform.GetChild(0).gameObject;
            bubbleSpriteRendererComponent = bubbleObj.GetComponent<SpriteRenderer>();
            bubbleAnimatorComponent = bubbleObj.GetComponent<Animator>();
        }
        else
        {
            Debug.Log(name + "doesn't have any bubble child");
        }

        // With no child, or a child without an Animator, this stays null and death takes
        // triggerAnimation's immediate-kill branch.
        if (bubbleAnimatorComponent == null)
        {
            Debug.Log("missing bubble = " + name);
        }
        else
        {
            bubbleAnimatorComponent.enabled = true;
        }

        startingPos = transform.position;
        startingRot = transform.eulerAngles;

        GameObject sceneInfoParent = GameObject.Find("sceneInfo");
        sceneInfoScript = sceneInfoParent.GetComponent<sceneInfo>();

        if (!anyCollisions)
        {
            gameObject.layer = LayerMask.NameToLayer("ignoreBall");
        }
    }

    public Vector2 startPos()
    {
        return startingPos;
    }

    public Vector3 startRot()
    {
        return startingRot;
    }

    /// <summary>
    /// Both trigger and physical contacts share the same hit logic.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
        triggerHit(other.gameObject); 
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        triggerHit(other.gameObject);
    }

    public void triggerHit(GameObject other)
    {
        if (!breakable || isProtected)
        {   return; }

        // Only the "ball" tag is handled here; other objects fall through to the name check below.
        switch (other.gameObject.tag)
        {
            case "ball":
                ballScript = other.gameObject.GetComponent<ballProperties>();
                ballScript.numOfIngredientsHitInARow++;
                comboScore = score;
                sfxControllerComponent.playSound("Collide_Soft");
                // Damage is applied before scoring, so a killing hit runs takeDamage's death
                // bookkeeping first; the multiplier is then read for this hit and updated for the
                // next.
                takeDamage(other.gameObject, ballScript.getBallDamage(), true);
                ballManagerScript.triggerImpactParticle(transform.position);
                // Example: score 2 with multiplier 1.5 gives 3, which is added to the player score
                // and shown as text.
                comboScore = calculateCombosScore(ballManagerScript, ballScript);
                basicSettingsScript.UpdatePlayerScore(comboScore);
                triggerScoreText(comboScore);
                StartCoroutine(triggerProtection(protectionTime));
                textAnimeControllerComponent.ingredientCollisionCheck();
                // The score is truncated to an int here, e.g. 1.7 becomes 1.
                ballScript.collidedWithIngredient((int)score);
                break;
        }

        // Bullets and explosions are matched by exact object name, not tag; their damage is read
        // from the chilliExplosion prefab loaded from Resources on every such hit.
        if (other.gameObject.name == "pow_001_bullet(Clone)" || other.gameObject.name == "circularExplosion")
        {
            tempObj = Resources.Load<GameObject>("Prefabs/powerUps/effects/Chilli/chilliExplosion");
            damage = tempObj.GetComponent<chili>().chiliDamage;
            // isBall is false, so a kill here goes through takeDamage's non-ball branch.
            takeDamage(other.gameObject, damage, false);
            ballManagerScript.triggerImpactParticle(transform.position);
            comboScore = calculateCombosScore(ballManagerScript, ballScript);
            basicSettingsScript.UpdatePlayerScore(comboScore);
            triggerScoreText(comboScore);
            StartCoroutine(triggerProtection(protectionTime));
            textAnimeControllerComponent.ingredientCollisionCheck();
        }
        
    }

    void takeDamage(GameObject damageDealer, int damage, bool isBall)
    {
        // Health can go negative; only the below-1 test matters.
        health -= damage;
        if (objSprites.Count > 0)
        {
            // Shows the next sprite, then removes it; e.g. with two sprites and health 3, hits one
            // and two change the sprite and hit three kills with the list already empty.
            SpriteRendererComponent.sprite = objSprites[0];
            objSprites.Remove(objSprites[0]);

            if (updateCollider)
            {
                // Destroy takes effect at the end of the frame, so old and new colliders coexist
                // until then.
                Destroy(GetComponent<Collider2D>());
                gameObject.AddComponent<PolygonCollider2D>();
            }
        }


        if (health < 1)
        {
            // Removal from the live list and the destroyed count happen immediately, before any
            // delayed animation.
            scriptManagerComponent.ingredientManagerScript.onSceneIngredients.Remove(gameObject);
            scriptManagerComponent.ingredientManagerScript.ingredientsDestroyed++;
            
            if (isBall)
            {
                // A ball kill is credited to the ball; scene info, score and star updates are made
                // here only for non-ball kills.
                damageDealer.GetComponent<ballProperties>().addDestroyedObj(GetComponent<objProperties>());
            }
            else           // when destroyed by others like platforms or enemies
            {
                // update sceneInfo obj
                sceneInfoScript.subtractSceneObj(objectName, 1);
                
                // update score
                basicSettingsScript.UpdatePlayerScore(score);

                // update star point
                objectiveScript.triggerStarAward();
            }

            // trigger bubble animation
            if(DeviceCheck.isLowEndDevice)
            {
                // Invoke looks the method up by name, so this string must match killIngredient.
                Invoke("killIngredient", 0.5f);
            }
            else
            {
                // Other devices play the death animation and the bubble coroutine, which ends in
                // killIngredient.
                triggerDeathAnimation();
                StartCoroutine(triggerAnimation());
            }
            
            objectiveScript.compareIngredients(objectName);
            objectiveScript.checkEndGame();
        }
    }

    float calculateCombosScore(ballManager theBallManagerScript, ballProperties targetBallScript)
    {
        // The result is score times the multiplier read before updateScoreMultiplier is called, so
        // this hit uses the old value.
        comboScore = 0;

        comboScore += (score * theBallManagerScript.scoreMultiplier);
        theBallManagerScript.updateScoreMultiplier(true);

        return comboScore;
    }

    IEnumerator triggerProtection(float waitSec)
    {
        isProtected = true;

        yield return new WaitForSeconds(waitSec);

        // If the object died during the window it stays protected, so no further hits land while
        // it animates out.
        if(health < 1)
        { yield break; }

        isProtected = false;
    }

    void disableCollisions()
    {
        // Switches off every Collider2D on the object, not just the first.
        Collider2D[] tempColliders = GetComponents<Collider2D>();

        foreach (Collider2D tempCollider in tempColliders)
        {
            tempCollider.enabled = false;
        }
    }

    public float delayDestroyTime = 2f;

    void triggerDeathAnimation()
    {
        if (AnimatorComponent != null)
        {
            // Without a death animation nothing changes, including the rotation.
            if (deathAnimation == null)
            {   return; }
            AnimatorComponent.runtimeAnimatorController = deathAnimation;
            AnimatorComponent.enabled = true;
            AnimatorComponent.Play(foodBounceAnimeName);
            // Restores the rotation recorded at Start.
            transform.eulerAngles = startingRot;
        }
    }

    void triggerScoreText(float theScore)
    {
        // The score text appears 0.2 units below the object.
        scoreManagerComponent.sendToScene(new Vector2(transform.position.x, transform.position.y - 0.2f), theScore, "green");

    }

    IEnumerator delayDestroy(string disappearEffect, float waitTime)
    {
        // Does nothing when no Collider2D is attached.
        if (GetComponent<Collider2D>() != null)
        {
            switch (disappearEffect)
            {
                case "blinkOut":
                    // blinkOut turns off collisions and the sprite after 4 s and destroys at
                    // waitTime in total.
                    yield return new WaitForSeconds(4f);
                    disableCollisions();
                    SpriteRendererComponent.enabled = false;

                    yield return new WaitForSeconds(waitTime - 4f);
                    killIngredient();
                    break;

                default:
                    {
                        yield return new WaitForSeconds(waitTime);
                        killIngredient();
                        
                        break;
                    }
            }
        }
    }

    public void triggerRippleAnimation(string rippleName)
    {
        if (!hasSpawnBubbleAnime)
        {   return; }

        // Both ripples come from prefabManager's pools at the object's position; any other name
        // does nothing.
        switch (rippleName)
        {
            case "ripple":
                prefabManagerScript.useObject( prefabManagerScript.ingredientRipple , prefabManagerScript.ingredientRippleAnimeList, transform.position, "Animation", false );
                break;
            case "colorlessRipple":
                prefabManagerScript.useObject( prefabManagerScript.ingredientColorlessRipple, prefabManagerScript.ingredientColorlessRippleAnimeList, transform.position, "Animation", true );
                break;
        }
    }

    IEnumerator triggerAnimation()
    {   
        if (bubbleAnimatorComponent != null)
        {
            if (deathAnimation != null)
            {
                AnimatorComponent.applyRootMotion = true;
                AnimatorComponent.runtimeAnimatorController = deathAnimation;
            }

            ////// trigger the spawn bubble
            if (transform.GetChild(0).name == "bubble")
            {
                //roundBubbleAnimation
                bubbleAnimatorComponent.Play(roundBubbleAnimeStartName);
                // Collisions and the sprite go off after 0.6 s, and the kill follows 0.4 s later,
                // 1 s in total.
                yield return new WaitForSeconds(0.6f);
                disableCollisions();
                SpriteRendererComponent.enabled = false;

                yield return new WaitForSeconds(0.4f); 
            }
            else
            {
                Debug.Log("sausage bubble animation");
                //sausage bubble animation
                bubbleAnimatorComponent.Play(sausageBubbleAnimationName);
                yield return new WaitForSeconds(4f);
                disableCollisions();
                bubbleAnimatorComponent.enabled = false;
                // Waits out the rest of the bubble controller's first clip; e.g. a 5 s clip leaves
                // 1 s after the 4 s already waited.
                yield return new WaitForSeconds(bubbleAnimatorComponent.runtimeAnimatorController.animationClips[0].length  - 4f);
            }
            
            killIngredient();
        }
        else
        {
            // Without a bubble, the object is destroyed after a zero-second wait.
            yield return new WaitForSeconds(0);
            killIngredient();
        }
    }

    private void killIngredient()
    {
        // Records the name in the destroyed dictionary before the object is destroyed.
        scriptManagerComponent.ingredientManagerScript.addToDestroyedDict(objectName);
        Destroy(gameObject);
    }


}
