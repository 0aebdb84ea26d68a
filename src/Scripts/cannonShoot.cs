/*
 * Launches balls from the cannon. assginScript must run first: it wires the sibling cannon
 * components, the ball manager and haptics, and passes gravityScale to the aimer. A player tap
 * goes through checkFiringConditions to fireBall, which launches the ball held in the ball field
 * through fireBallComponents. After a delay fireBall asks the cannon manager whether to spawn the
 * next ball. spawnBonusBall instead reloads and auto-fires bonus balls in a chain until the
 * manager's ballRemain reaches 0, and every launch refreshes the shots-remaining text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cannonShoot : MonoBehaviour
{

    /// <summary>
    /// Gates fireBall only; bonus launches through autoFireBall do not check it.
    /// </summary>
    public bool canFireBall = true;
    
    cannonManager cannonManagerScript;
    cannonMovement cannonMovementScript;

    [Header("Script on another object")]
    ballManager ballManagerScript;

    [Header("Ball")]
    public GameObject ball;

    [Space(15)]
    [Header("Power")]
    public float firePower = 14f;
    public float bonusBallFirePower = 14f;

    [Space(15)]
    [Header("Ball fire limitation")]
    public float maxedBall = 3f;
    /// <summary>
    /// A touch counts as a tap when it lasts under 0.15 s and turns the cannon by at most 0.2.
    /// </summary>
    float secHoldPerFire = 0.15f, ignoreValue = 0.2f;

	[Space(15)]
	[Header("When spawn ball")]
    public GameObject smokeObjPos;
    public facialAnimation ballFacialComponent;

    [Space(15)]
    [Header("Gravity of ball")]
    public float gravityScale = 1.5f;
    public float bonusBallReloadTime = 0.35f;

    [Space(10)]
    public bool vibrationEnabled;
    /// <summary>
    /// Set by the first auto-fire vibration and never cleared in this class, so auto-fire vibrates
    /// once per component.
    /// </summary>
    bool hasVibrated;
    
    public int numOfBallLaunched;

    /// <summary>
    /// Private flags set by enableTutorialMode. tapToShootTutorial clears after the first tap shot,
    /// but tryCookWithTutorial is never cleared here, so while it is set shots are not counted and
    /// the text shows the infinite label.
    /// </summary>
    bool tapToShootTutorial;
    bool tryCookWithTutorial;
    Tutorial_Logic tutorialCompoennt;

    HapticBridge hapticBridgeComponent;

    /// <summary>
    /// Makes the first eggSpeechBubble call use the "eggs" wording.
    /// </summary>
    bool firstBall = true;
    float defaultRotation = 180f;

    ballProperties ballComponent;

    float delayTime;
    int ballRemain;

    string intValue;
    string moveText;

    // Start is called before the first frame update
    void Start()
    {
       

    }

    public void assginScript(HapticBridge hapticBridgeScript){

        hapticBridgeComponent = hapticBridgeScript;

        cannonManagerScript = GetComponent<cannonManager>();
        cannonMovementScript = GetComponent<cannonMovement>();

        // Reached through the cannon manager, so that component must be on this object.
        ballManagerScript = cannonManagerScript.scriptManagerScript.ballManagerScript;

        // Vibration is on only when the stored int is 1; a missing key reads as 0.
        if (PlayerPrefs.GetInt("Vibration") == 1){
            vibrationEnabled = true;
        }

        GetComponent<cannonAimer>().updateBallGravity (gravityScale);

    }

    public void enableTutorialMode(Tutorial_Logic tutorialScript){
        
        tutorialCompoennt = tutorialScript;

        tapToShootTutorial = true;
        tryCookWithTutorial = true;


    }


    public void checkFiringConditions(float touchTime, float rotateAngle){

        // For example, a 0.1 s touch at angle 0.1 fires, while 0.2 s or angle 0.3 does not. A shot
        // also needs fewer balls in play than maxedBall, so at most 2 may already be present when
        // it is 3.
        if (Mathf.Abs(rotateAngle) <= ignoreValue && touchTime < secHoldPerFire){

            //making sure new ball never spawns unless the previous ball has been off the screen
            if (ballManagerScript.ballNumOnScene < maxedBall){

                numOfBallLaunched ++;

                fireBall(false);

                if (tapToShootTutorial){
            
                    tutorialCompoennt.completedTabToShootObjective();
                    tapToShootTutorial = false;
                
                }

            }

        }

    }

    /// <summary>
    /// gameWon only changes what is passed on after the delay; the launch itself is always a
    /// normal, non-bonus one.
    /// </summary>
    public void fireBall(bool gameWon){
        if (canFireBall){

            fireBallComponents(false);

    	    cannonManagerScript.numberOfBallsFired++;

            cannonManagerScript.animatorComponent.Play ("eggWhitePullBackAnime");

    	    if (gameWon){
                // Waits the length of the first clip in the egg-white animator's controller before
                // checking whether to spawn the next ball.
                StartCoroutine(firedBallDelay(true, cannonManagerScript.eggWhiteAnime.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length));
    	    }else{
                StartCoroutine(firedBallDelay(false, cannonManagerScript.eggWhiteAnime.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length)); 
    	    }

   		}
	}

    IEnumerator firedBallDelay(bool gameWon, float delayTime){

        

        yield return new WaitForSeconds(delayTime);


        if (gameWon){
            
            cannonManagerScript.checkSpawnBallCondition(true);

        }else{
         

            cannonManagerScript.checkSpawnBallCondition(false);
    
        }

    }

    public void autoFireBall(){
        
        Debug.Log ("auto fire ball");

        // hasVibrated is set even when no haptics component is assigned, so a missing component
        // also suppresses later vibrations.
        if (vibrationEnabled && !hasVibrated){

            if (hapticBridgeComponent != null){
                Debug.Log ("cannon vibrate");
 
                hapticBridgeComponent.iosShapticImpactOccured(HapticBridge.vibrateStrengths.medium);
            }

            hasVibrated = true;
        }
		

        // Each bonus ball gets a random cannon angle before launch.
        cannonManagerScript.cannonMovementScript.randomRotation();
        fireBallComponents(true);

                   
    }

    public void fireBallComponents(bool isBonusBall){

        // With no held ball nothing launches and no counter changes.
        if (ball == null)
            return;



        ballComponent = ball.GetComponent<ballProperties>();

        ballComponent.applyBallLayer();

        ballComponent.checkBallType();    

        facialAnimation facialComponent = ball.GetComponent<facialAnimation>();

        facialComponent.setBallStatus(facialAnimation.BallStatuses.moving);
        
        facialComponent.triggerSleepyCountdown = false;

        //ball current on screen;
        ballManagerScript.ballNumOnScene++;

        //check if there is shoot remaining
        if(!tapToShootTutorial && !tryCookWithTutorial){
        	
            // Shots are consumed only outside tutorial mode.
            cannonManagerScript.basicSettingsScript.shotsRemain--; 
        
        }

        cannonManagerScript.cannonAimerScript.triggerAimerObj(false);

        cannonMovementScript.lockPlayerInput = true;
        ball.GetComponent<Animator>().enabled = false;


        ball.tag = "ball";

        ball.layer = LayerMask.NameToLayer("ball");
        ball.transform.parent = ballManagerScript.gameObject.transform;
        ball.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
        ball.GetComponent<CircleCollider2D>().enabled = true;
        ball.GetComponent<ParticleSystem>().Play();

        //add Force
        if (isBonusBall){
            // The force is transform.up times power times 10, so a power of 14 gives a push of 140
            // along the barrel.
            ball.GetComponent<Rigidbody2D>().AddForce(Vector3.zero + (transform.up * bonusBallFirePower * 10f));
            Debug.Log ("fire bonus ball"+ cannonManagerScript.basicSettingsScript.shotsRemain);

            // When a bonus launch uses the last shot, every ball is scheduled for destruction
            // after the bonus ball lifetime.
            if (cannonManagerScript.basicSettingsScript.shotsRemain == 0){

                ballManagerScript.allBonusBallFired = true;

                cannonManagerScript.ballManagerScript.StartCoroutine(ballManagerScript.delayDestroyAllballs(ballManagerScript.bonusBallsLifeTimeDuration));

            }

        }else{
            ball.GetComponent<Rigidbody2D>().AddForce(Vector3.zero + (transform.up * firePower * 10f));

        }


        ballManagerScript.ballList.Add(ball);

        // Cleared so the same ball cannot be launched twice; a new ball must be assigned before
        // the next launch.
        ball = null;

        // Deactivating and then reactivating restarts the smoke object's enable-time behaviour on
        // each launch.
        cannonManagerScript.smokeObj.SetActive(false);
        cannonManagerScript.smokeObj.SetActive(true);


        eggSpeechBubble(cannonManagerScript.scriptManagerScript.basicSettingsScript.shotsRemain);

    }


    /// <summary>
    /// Each call uses one bonus ball, locks input, resets the rotation to the manager's default and
    /// waits bonusBallReloadTime. It then creates a ball, auto-fires it and starts itself again
    /// while ballRemain is above 0. With ballRemain 3, three balls fire about 0.35 s apart.
    /// </summary>
    public IEnumerator spawnBonusBall(bool triggerAnimation){

        //subtract one ball from bonus ball
        cannonManagerScript.ballRemain--;

        cannonMovementScript.lockPlayerInput = true;

        delayTime = bonusBallReloadTime;

        //reset cannon rotation to default
        transform.eulerAngles = new Vector3 (0, 0, cannonManagerScript.defaultRotation);

        yield return new WaitForSeconds(delayTime);


        ballManagerScript.randomSelectBallSkin();

        ball = cannonManagerScript.createBall();

        ball.GetComponent<ballProperties>().isBonusBall = true;
        ball.GetComponent<ballProperties>().scriptManagerScript = cannonManagerScript.scriptManagerScript;

        ball.transform.parent = cannonManagerScript.ballSpawner.transform;

        ball.GetComponent<Animator>().enabled = false;
        ball.GetComponent<facialAnimation>().setBallStatus(facialAnimation.BallStatuses.idle);

        //fire ball
        autoFireBall();



        cannonManagerScript.cameraObject.GetComponent<CameraShake>().isEnable = true;

        if (cannonManagerScript.ballRemain > 0){

            StartCoroutine (spawnBonusBall (false));

        }

    }


    /// <summary>
    /// Builds the text as count plus a localised word and picks a colour by count. For example, 3
    /// gives the colour (246, 168, 33) and the text "3" followed by the "left" word.
    /// </summary>
    public void eggSpeechBubble(int shotsRemain){

        if (!tapToShootTutorial && !tryCookWithTutorial){


	        intValue = shotsRemain.ToString();

	        moveText = LocaleHelper.Instance.GetLocalizedValue("more!");

	        switch(shotsRemain){
	    
	            case 0:
	                // At zero the bubble image is hidden and the text becomes fully transparent.
	                colorChange(255, 255, 255, 0);
                
                    cannonManagerScript.ballRemainBubble.GetComponent<Image>().enabled = false;
                
                    break;

	            case 1:
	                colorChange(242, 122, 83, 255);

	                // At one, the count is dropped and only the "last one" wording is shown.
	                intValue = string.Empty;
	                moveText = LocaleHelper.Instance.GetLocalizedValue("Last_one");
	                break;

	            case 2:
	                
	                colorChange(244, 146, 56, 255);

	                // Reads the count from the settings rather than the parameter; when called
	                // from fireBallComponents both hold the same value.
	                intValue = cannonManagerScript.scriptManagerScript.basicSettingsScript.shotsRemain.ToString();

	                moveText = LocaleHelper.Instance.GetLocalizedValue("left");
	                break;

	            case 3:
                    
	                colorChange(246, 168, 33, 255);


	                intValue = cannonManagerScript.scriptManagerScript.basicSettingsScript.shotsRemain.ToString();


	                moveText = LocaleHelper.Instance.GetLocalizedValue("left");
	                break;

	            case 4:
	                
	                colorChange(247, 187, 12, 255);

	                intValue = cannonManagerScript.scriptManagerScript.basicSettingsScript.shotsRemain.ToString();

	                moveText = LocaleHelper.Instance.GetLocalizedValue("left");
	                break;

	            case 5:

	                colorChange(248, 190, 6, 255);

	                intValue = cannonManagerScript.scriptManagerScript.basicSettingsScript.shotsRemain.ToString();

	                moveText = LocaleHelper.Instance.GetLocalizedValue("left");
	                break;

	            // From 6 upward the text keeps the default "more!" wording and only the colour
	            // changes. Above 10 the colour stays at the case-10 value.
	            case 6:
	                colorChange(248, 195, 3, 255);
	                
	                break;

	            case 7:
	                colorChange(234, 199, 26, 255);
	                
	                break;

	            case 8:
	                colorChange(209, 208, 68, 255);
	                
	                break;

	            case 9:
	                colorChange(180, 217, 115, 255);
	                
	                break;

	            case 10:
	                colorChange(148, 227, 168, 255);

	                break;

	            default:
	                colorChange(148, 227, 168, 255);

					break;
	        }

	        // On the first launch the wording is replaced by count plus "eggs", while the colour
	        // chosen above is kept.
	        if (firstBall){


	            firstBall = false;

	            intValue = cannonManagerScript.scriptManagerScript.basicSettingsScript.shotsRemain.ToString();

	            moveText = LocaleHelper.Instance.GetLocalizedValue("eggs");

	            
	        }

	        cannonManagerScript.shotsRemainText.text = intValue + " " + moveText;
		}else{

 

			cannonManagerScript.shotsRemainText.text = LocaleHelper.Instance.GetLocalizedValue("Infinite");

        	colorChange(148, 227, 168, 255);

        }

    }

    /// <summary>
    /// Color32 takes bytes from 0 to 255, so the colour values above are used as given.
    /// </summary>
    void colorChange(byte red, byte green, byte blue, byte alpha){

        cannonManagerScript.shotsRemainText.color = new Color32(red, green, blue, alpha);

    }


}
