/*
 * Drives a single egg ball in play. In Start it fetches the shared managers from the GameManager's
 * ScriptManager. Each frame it caps the ball's speed and watches whether it has stopped moving. It
 * reacts to collisions and triggers with particles, haptics, face changes and star-award checks.
 * Other scripts call into it to record destroyed objects, track ingredient streaks and play combo
 * sounds. Normal balls are destroyed after a fixed delay set by checkBallType, and bonus balls
 * after a stall countdown; both paths call beforeBallDestroyed and then ballManager.destroyBall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ballProperties : MonoBehaviour
{
  /// <summary>
  /// Per-ball tally of destroyed objects keyed by objProperties.objectName, filled by
  /// addDestroyedObj; its entry count is what fullOfFlavorCheck receives.
  /// </summary>
  public Dictionary<string, int> destroyedObjDict = new Dictionary<string, int>();
  public bool ballName;
  public int health = 1;
  public bool isBonusBall;
  public bool splitBall;
  public float enlargeSize = 1.5f;
  /// <summary>
  /// Rolling window of the last five whole-unit positions, used by Update to detect a ball that has
  /// stopped travelling.
  /// </summary>
  public List<Vector2> ballPositionList = new List<Vector2>();
  /// <summary>
  /// Seconds before a non-bonus ball is destroyed, scheduled by checkBallType through Invoke.
  /// </summary>
  public float normalBallTimer = 40f;
  /// <summary>
  /// Seconds a bonus ball may stay stalled before Update destroys it.
  /// </summary>
  public float bonusBallTimer = 5f;
  /// <summary>
  /// Sliding window of recent ingredient IDs, trimmed to textAnimeController.ingredientsNeeded
  /// entries by collidedIngredientCheck.
  /// </summary>
  public List<string> collidedIngredient = new List<string>();
  private GameObject textAnimeControllerObj;
  public textAnimeController textAnimeControllerScript;
  public int combos;
  private Vector2 dir;
  private Text collidedTextScript;
  private int ballDamage = 1;
  private float maxBallSpd = 20f;
  private GameObject otherObj;
  public bool enlarged;
  public bool triggerEnlarge;
  /// <summary>
  /// Last three rounded x positions at impact, newest first, shifted along by
  /// addForceOnMultiHitOnSamePosition.
  /// </summary>
  public float firstImpactLoc;
  public float secondImpactLoc;
  public float thirdImpactLoc;
  public int collideCount;
  private Vector2 ballPosition = Vector2.zero;
  private bool triggerCheck;
  public float destroyBallCountDown;
  public bool triggerCountDown;
  public float lifeTimeCountdown;
  public int numOfIngredientsHitInARow;
  public bool deathSplash;
  /// <summary>
  /// Object the ball is currently touching; set on collision enter and cleared on exit, so
  /// beforeBallDestroyed only spawns an icon while contact lasts.
  /// </summary>
  private GameObject collidedObj;
  public ballManager ballManagerScript;
  private collectorManager collectorManagerScript;
  private prefabManager prefabManagerScript;
  private tempSave tempSaveScript;
  private basicSettings basicSettingsScript;
  private objective objectiveScript;
  public ScriptManager scriptManagerScript;
  private sfxController sfxControllerScript;
  public bool ingredientMasterTriggered;
  public bool goodSeasoningTriggered;
  public bool fullOfFlavorTriggered;
  public bool niceTriggered;
  public bool soSmoothTriggered;
  public float defaultSize;
  public bool obtainedBuff;
  private Rigidbody2D rigidbody2dComponent;
  private ParticleSystem ballParticles;
  private int ballPosX;
  private int ballPosY;
  private int identicalCount;
  public bool calculateLifeTime;
  private GameObject ballCollisionEffect;
  private GameObject iconSpawnerObj;
  private destroyedObjIcon iconSpawnObjScript;
  private float ballScale;
  private string impactLoc;
  private int rollDice;
  private int forceValue;
  private float rangeLimit;
  private GameObject particleObj;
  private SpriteRenderer[] ballSprites;

  private void Awake()
  {

  }

  /// <summary>
  /// All manager references come from the ScriptManager on the object named "GameManager", so that
  /// object must exist before this ball starts.
  /// </summary>
  private void Start()
  {
    scriptManagerScript = GameObject.Find("GameManager").GetComponent<ScriptManager>();
    ballManagerScript = scriptManagerScript.ballManagerScript;
    basicSettingsScript = scriptManagerScript.basicSettingsScript;
    collectorManagerScript = scriptManagerScript.collectorManagerScript;
    objectiveScript = scriptManagerScript.objectiveScript;
    sfxControllerScript = scriptManagerScript.sfxControllerScript;
    prefabManagerScript = scriptManagerScript.prefabManagerScript;
    tempSaveScript = scriptManagerScript.tempSaveScript;
    textAnimeControllerScript = scriptManagerScript.textAnimeControllerScript;
    rigidbody2dComponent = GetComponent<Rigidbody2D>();
    ballParticles = GetComponent<ParticleSystem>();
  }

  /// <summary>
  /// Records the current x scale as the default size that enlargeBall later compares against; only
  /// split balls go on to be reparented and counted.
  /// </summary>
  public void assignProperties()
  {
    defaultSize = transform.localScale.x;
    if (!splitBall)
      return;
    destroyedObjDict.Clear();
    // Parenting under the ball manager and raising both counters makes a split ball count as an
    // active ball for the manager's scene checks.
    this.transform.parent = scriptManagerScript.ballManagerScript.gameObject.transform;
    transform.parent.GetComponent<ballManager>().ballNumOnScene++;
    ballManagerScript.splitBallOnScene++;
  }

  private void Update()
  {
    // Runs only while the ball is a child of an object named "balls"; triggerCheck is set and
    // cleared inside the same block.
    if (transform.parent != null && transform.parent.name == "balls" && !triggerCheck)
    {
      if (rigidbody2dComponent.velocity.magnitude > maxBallSpd)
        rigidbody2dComponent.velocity = Vector2.ClampMagnitude(rigidbody2dComponent.velocity, maxBallSpd);
      triggerCheck = true;
      // Truncating to int groups nearby positions, so small jitter still counts as the same spot.
      ballPosX = (int) transform.position.x;
      ballPosY = (int) transform.position.y;
      ballPosition = new Vector2(ballPosX, ballPosY);
      // Removing before adding keeps the list at no more than five entries.
      if (ballPositionList.Count > 4)
        ballPositionList.RemoveAt(0);
      ballPositionList.Add(ballPosition);
      identicalCount = 0;
      // The current position is always in the list and matches itself, so the count is at least
      // one; the flag ends true only when all five samples lie within one unit of it.
      foreach (Vector2 pastPosition in ballPositionList)
      {
        if (pastPosition.x < ballPosition.x + 1f && pastPosition.x > ballPosition.x - 1f && (pastPosition.y < ballPosition.y + 1f && pastPosition.y > ballPosition.y - 1f))
        {
          ++identicalCount;
          triggerCountDown = identicalCount == 5;
        }
      }
      triggerCheck = false;
    }
    // The countdown grows only while the ball stays stalled and resets to zero as soon as it
    // moves, but only bonus balls are destroyed by it.
    if (triggerCountDown)
    {
      destroyBallCountDown += Time.deltaTime;
      if (isBonusBall && destroyBallCountDown > bonusBallTimer)
      {
        Debug.Log("bonus ball countdown");
        beforeBallDestroyed();
        scriptManagerScript.ballManagerScript.destroyBall(gameObject, true);
      }
    }
    else
      destroyBallCountDown = 0.0f;
    if (triggerEnlarge)
    {
      this.scriptManagerScript.sfxControllerScript.playSound("Enlarge_01", false);
      // Starts the stepped scale-up; clearing the flag right away stops the sound and coroutine
      // from restarting on every frame.
      StartCoroutine(enlargeBall(0.1f));
      triggerEnlarge = false;
    }
  }

  /// <summary>
  /// Bonus balls skip the timed destroy because Update's stall countdown handles them.
  /// </summary>
  public void checkBallType()
  {
    if (isBonusBall)
      return;
    Debug.Log("checkBallType");
    Invoke("delayDestoryBall", normalBallTimer);
  }

  private void delayDestoryBall()
  {
    beforeBallDestroyed();
    scriptManagerScript.ballManagerScript.destroyBall(gameObject, true);
  }

  public int getBallDamage()
  {
    return this.ballDamage;
  }

  /// <summary>
  /// Every collision, whatever the tag, ends by storing the other object and asking objective to
  /// recheck stars.
  /// </summary>
  private void OnCollisionEnter2D(Collision2D other)
  {
    switch (other.gameObject.tag)
    {
      case "ball":
        spawnCollideParticle();
        break;
      case "collector":
        break;
      case "obj":
        objProperties objScript = other.gameObject.GetComponent<objProperties>();
        if (objScript == null)
          Debug.Log("missing obj = " + other.gameObject.name);
        break;
      case "obstacle":
        deathSplash = true;
        ballManagerScript.destroyBall(gameObject, true);
        break;
      case "platform":
        break;
      case "wall":
        // Wall hits give a light haptic pulse through the ball manager's haptic bridge.
        ballManagerScript.hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.lighter);
        break;
      // Untagged or unknown colliders show a particle burst and the ouch face.
      default:
        this.spawnCollideParticle();
        this.GetComponent<facialAnimation>().setBallStatus(facialAnimation.BallStatuses.ouch);
        this.deathSplash = false;
        break;
    }
    this.otherObj = other.gameObject;
    this.collidedObj = other.gameObject;
    this.objectiveScript.triggerStarAward();
  }

  public int collidedWithIngredient(int ingredientScore)
  {
    int score = 0;
    this.basicSettingsScript.UpdatePlayerScore(score);
    this.textAnimeControllerScript.fullOfFlavorCheck(this.gameObject, this.destroyedObjDict.Count);
    this.textAnimeControllerScript.fullOfFlavorCheck(this.gameObject, this.destroyedObjDict.Count);
    this.GetComponent<facialAnimation>().setBallStatus(facialAnimation.BallStatuses.collide);
    return score;
  }

  /// <summary>
  /// The window keeps the most recent ingredientsNeeded IDs; soSmoothCheck fires when every entry
  /// equals the first, e.g. with 3 needed, hitting A, A, A triggers it, but A, B, A does not.
  /// </summary>
  public void collidedIngredientCheck(string ingredientID)
  {
    this.collidedIngredient.Add(ingredientID);
    if (this.collidedIngredient.Count > this.textAnimeControllerScript.ingredientsNeeded)
      this.collidedIngredient.Remove(this.collidedIngredient[0]);
    List<string> sameAsFirst = this.collidedIngredient.FindAll(target => target == this.collidedIngredient[0]);
    if (sameAsFirst.Count != this.textAnimeControllerScript.ingredientsNeeded)
      return;
    this.textAnimeControllerScript.soSmoothCheck();
  }

  /// <summary>
  /// Counts repeats of the same objectName rather than adding duplicate keys.
  /// </summary>
  public void addDestroyedObj(objProperties objScript)
  {
    if (this.destroyedObjDict.ContainsKey(objScript.objectName))
      ++this.destroyedObjDict[objScript.objectName];
    else
      this.destroyedObjDict.Add(objScript.objectName, 1);
  }

  /// <summary>
  /// Each call adds a new AudioSource; the clip is comboSounds[ballCombo - 1], and values past the
  /// list end use the last clip, e.g. combo 7 with 5 sounds plays the fifth.
  /// </summary>
  public void triggerComboSound(int ballCombo)
  {
    if (this.combos <= 0)
      return;
    if (ballCombo <= ballManagerScript.comboSounds.Count)
      this.gameObject.AddComponent<AudioSource>().clip = ballManagerScript.comboSounds[ballCombo - 1];
    else
      this.gameObject.AddComponent<AudioSource>().clip = ballManagerScript.comboSounds[this.ballManagerScript.comboSounds.Count - 1];
    // The newest source is the last one returned; turning it off and on again starts it, which
    // relies on the AudioSource default of playing when enabled.
    AudioSource[] audioSources = this.GetComponents<AudioSource>();
    AudioSource audioSource = audioSources[audioSources.Length - 1];
    audioSource.enabled = false;
    audioSource.enabled = true;
  }

  private void OnCollisionExit2D(Collision2D other)
  {
    this.collidedObj = null;
  }

  public void spawnCollideParticle()
  {
    // Takes a pooled collision particle from prefabManager at the ball's position rather than
    // instantiating a new one.
    this.ballCollisionEffect = this.prefabManagerScript.useObject(this.prefabManagerScript.ballCollision, this.prefabManagerScript.ballCollisionParticleList, (Vector2) this.transform.position, "Particle", false);
  }

  /// <summary>
  /// Trigger contacts also trigger a star recheck, except aimerPoint triggers, which return early.
  /// </summary>
  private void OnTriggerEnter2D(Collider2D other)
  {
    this.otherObj = other.gameObject;
    if (other.tag == "powerUp")
      this.obtainedBuff = true;
    if (other.tag == "backgroundAsset")
      this.triggerBackgroundAnimation(other);
    if (other.tag == "aimerPoint")
      return;
    this.objectiveScript.triggerStarAward();
  }

  /// <summary>
  /// Turns on any disabled animator on the touched background asset and counts animators still
  /// mid-clip; when none are playing, all are enabled and finished, so toggling the object restarts
  /// them.
  /// </summary>
  private void triggerBackgroundAnimation(Collider2D collider2D)
  {
    Animator[] animators = collider2D.gameObject.GetComponentsInChildren<Animator>();
    int playingCount = 0;
    if (animators.Length <= 0)
      return;
    for (int index = 0; index < animators.Length; ++index)
    {
      if (!animators[index].enabled)
      {
        animators[index].enabled = true;
        ++playingCount;
      }
      else if (animators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        ++playingCount;
    }
    if (playingCount == 0)
    {
      collider2D.gameObject.SetActive(false);
      collider2D.gameObject.SetActive(true);
    }
  }

  public void beforeBallDestroyed()
  {
    if (!(this.collidedObj != null))
      return;
    // The spawner is placed on a touched collector, otherwise at the ball, and gets a
    // destroyedObjIcon component.
    this.iconSpawnerObj = new GameObject("iconSpawner");
    if (this.collidedObj.tag == "collector")
      this.iconSpawnerObj.transform.position = this.collidedObj.transform.position;
    else
      this.iconSpawnerObj.transform.position = this.transform.position;
    this.iconSpawnerObj.AddComponent<destroyedObjIcon>();
    this.iconSpawnObjScript = this.iconSpawnerObj.GetComponent<destroyedObjIcon>();
  }

  /// <summary>
  /// Adds 0.25 to the scale every 0.01 s after the first delay until it reaches enlargeSize, e.g.
  /// 1.0 to 1.25 to 1.5 with the default 1.5. It then grows the particle size by the scale gained
  /// and sets mass to 2.
  /// </summary>
  private System.Collections.IEnumerator enlargeBall(float seconds)
  {
    yield return new WaitForSeconds(seconds);
    this.ballScale = this.transform.localScale.x;
    if (this.transform.localScale.x < this.enlargeSize)
    {
      this.ballScale += 0.25f;
      this.transform.localScale = (Vector3) new Vector2(this.ballScale, this.ballScale);
      this.StartCoroutine(this.enlargeBall(0.01f));
    }
    else
    {
      ParticleSystem particles = this.GetComponent<ParticleSystem>();
      particles.startSize += this.enlargeSize - this.defaultSize;
      this.rigidbody2dComponent.mass = 2f;
    }
  }

  private void addForceOnMultiHitOnSamePosition()
  {
    ++this.collideCount;
    if (!(this.otherObj.gameObject.tag != "wall") && !(this.otherObj.gameObject.tag != "Untagged"))
      return;
    // Rounding x to one decimal through a string means impacts within a tenth usually compare as
    // equal.
    this.impactLoc = this.transform.position.x.ToString("f1");
    this.thirdImpactLoc = this.secondImpactLoc;
    this.secondImpactLoc = this.firstImpactLoc;
    float.TryParse(this.impactLoc, out this.firstImpactLoc);
    this.rangeLimit = 0.1f;
    // Returns unless both earlier impacts lie strictly within 0.1 of the newest one.
    if ((double) this.secondImpactLoc <= (double) this.firstImpactLoc - (double) this.rangeLimit || (double) this.secondImpactLoc >= (double) this.firstImpactLoc + (double) this.rangeLimit || ((double) this.thirdImpactLoc <= (double) this.firstImpactLoc - (double) this.rangeLimit || (double) this.thirdImpactLoc >= (double) this.firstImpactLoc + (double) this.rangeLimit))
      return;
    // Three hits at the same x get a sideways push of 50 in a random direction.
    this.rollDice = Random.Range(0, 2);
    this.forceValue = 50;
    this.forceValue = this.rollDice != 0 ? this.forceValue : -this.forceValue;
    this.GetComponent<Rigidbody2D>().AddForce(Vector2.right * (float) this.forceValue);
  }

  /// <summary>
  /// Instantiates the egg impact particle at the ball and gives its renderer the manager's particle
  /// material.
  /// </summary>
  public void spawnParticles()
  {
    GameObject particle = Object.Instantiate<GameObject>(this.ballManagerScript.eggImpactParticle, this.transform.position, Quaternion.identity);
    particle.GetComponent<ParticleSystemRenderer>().material = this.ballManagerScript.particleMat;
  }

  /// <summary>
  /// Moves every child sprite onto the "Eggs" sorting layer.
  /// </summary>
  public void applyBallLayer()
  {
    this.ballSprites = this.GetComponentsInChildren<SpriteRenderer>();
    foreach (SpriteRenderer ballSprite in this.ballSprites)
      ballSprite.sortingLayerName = "Eggs";
  }
}
