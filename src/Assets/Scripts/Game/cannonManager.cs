using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class cannonManager : MonoBehaviour
{
	/* 
	 * 	This script is to handle cannon behaviours.
	 * 
	 * 	Controlling:
	 * 	movement, aiming, shooting...
	 * 
	 * 	Some of the script are still managed outside of this script..
	 * 
	 */
	public GameObject cameraObject;
	public GameObject ballSpawner;

	public cannonShoot cannonShootScript;
	public cannonMovement cannonMovementScript;
	public cannonAimer cannonAimerScript;

	public GameObject ballRemainBubble;
	public Text shotsRemainText;

	public GameObject aimer;

	public GameObject eggWhiteAnime;
	public GameObject smokeObj;

	public Animator animatorComponent;
	public RuntimeAnimatorController eggWhiteAnimator;

    //managers
	public GameObject gameManagerObj;
	public ScriptManager scriptManagerScript;
    public basicSettings basicSettingsScript;
    public ballManager ballManagerScript;

    Sprite ballInSprite;

    public int numberOfBallsFired;
	bool hasTriggered;

	bool triggerBonusStage;		//for the end game bonus
	public int ballRemain;

	GameObject ball;

	string defaultBallName = "ball";
	string bounsBallName = "bonus_Ball";

	public float defaultRotation = 180f;

	void Start()
	{

	}

	/*
	 * 	Assign the script and components
	 * 	(call this in gameController s)
	 */
	public void assignScript()
	{
        // scriptManagerScript must be set before ballManagerScript is read from it.
        scriptManagerScript = gameManagerObj.GetComponent<ScriptManager>();
        basicSettingsScript = gameManagerObj.GetComponent<basicSettings>();

		cannonShootScript = GetComponent<cannonShoot>();
		cannonMovementScript = GetComponent<cannonMovement>();
		cannonAimerScript = GetComponent<cannonAimer>();

        ballManagerScript = scriptManagerScript.ballManagerScript;

		animatorComponent = eggWhiteAnime.GetComponent<Animator>();
		// The sprite captured here is restored by enableEggAnimation for every new ball.
		ballInSprite = eggWhiteAnime.GetComponent<SpriteRenderer>().sprite;

		//reassign scripts
		cannonShootScript.assginScript(scriptManagerScript.hapticBridgeComponent);
		cannonMovementScript.assginScript(basicSettingsScript.currentLevel);
		cannonAimerScript.assginProperties();

		// Must follow assginProperties so the freshly spawned dots start hidden.
		cannonAimerScript.triggerAimerObj(false);
	}

	public void updateBallsFiredAchievement()	//this is important since certain achievement will need this info
	{
		// Nothing is reported when no shots were fired.
		if (numberOfBallsFired > 0)				//only achievement with shots_less than will need this
		{
			scriptManagerScript.jsonAchievementComponent.updateAchievementList("ballsShot", numberOfBallsFired);
		}
	}

	//Check conditions to spawn (only one) ball
	/*
	 * Requirements:
	 * 
	 * A ball has already been shoot out	
	 * 
	 * 
	 * 	===EXCEPTION===
	 * 
	 * when the player has no ball remaining
	 * 
	 * 
	 */

	public void checkSpawnBallCondition(bool gameWon)	
	{
		if (gameWon){

            if (Application.loadedLevelName == "00_Tutorial")
            {
                int tutorialVal = PlayerPrefs.GetInt("CompletedTutorial");
                if (tutorialVal == 0)
                {
                    GameObject tutorial_Obj = GameObject.Find("TutorialSettings");
                    Tutorial_Logic tutorial_Comp = tutorial_Obj.GetComponent<Tutorial_Logic>();
                    tutorial_Comp.completedTryCookWithTomatoObjective();
                }
            }
            else
            {
                Debug.Log("DEBUG");
                // Win handling runs only once, since hasTriggered is only ever set to true here.
                if (!hasTriggered)
                {
                    hasTriggered = true;

                    if (!triggerBonusStage)
                    {
                        Debug.Log("1");
                        // ballRemain is copied from shotsRemain unless the bonus stage is active.
                        ballRemain = scriptManagerScript.basicSettingsScript.shotsRemain;
                    }

                    if (ballRemain > 0)
                    {
                        Debug.Log("2");
                        StartCoroutine(cannonShootScript.spawnBonusBall(true));
                    }
                    else
                    {
                        Debug.Log("3");
                        ballManagerScript.delayDestroyAllballs(ballManagerScript.bonusBallsLifeTimeDuration);
                    }
                }
            }
		}
		else {
			// A new ball spawns only when shots remain, the cannon holds no ball and the game has
			// not ended.
			if (basicSettingsScript.shotsRemain > 0 && cannonShootScript.ball == null && !basicSettingsScript.endGame)
			{
				spawnBall();

				// Checked after spawnBall, so shotsRemain of 1 means the ball just loaded is the
				// last one.
				if (basicSettingsScript.shotsRemain == 1)	//play last ball sfx
				{
					scriptManagerScript.sfxControllerScript.playSound("LastBall", false);
				}
			}
			else 
			{
				//Debug.Log block
				if (basicSettingsScript.shotsRemain <= 0)
				{
					Debug.Log("[cannonManager] checkSpawnBallCondition: ball remain = " + basicSettingsScript.shotsRemain);
				}
				if (cannonShootScript.ball != null)
				{
					Debug.Log("[cannonManager] checkSpawnBallCondition: cannon is still occupied by a ball");
				}
				if (basicSettingsScript.endGame)
				{
					Debug.Log("[cannonManager] checkSpawnBallCondition: the game has ended");
				}
			}
		}
	}

	public void removeCannonBall()
	{
		/* remove cannon ball */
		if (cannonShootScript.ball != null)
		{
			// Destroy takes effect at the end of the frame, so ball still reads non-null for the
			// rest of this frame.
			Destroy(cannonShootScript.ball); 	//only cannonball got destory, the settled on balls are dealt by ballManager
		}
	}

	public void triggerAimer(bool setActive)
	{
		if (setActive)
		{
			aimer.SetActive(true);
			cannonAimerScript.triggerAimerObj(true);
		}
		else
		{
			aimer.SetActive(false);
			cannonAimerScript.triggerAimerObj(false);
		}
	}

	void spawnBall()
	{	
		// Input stays locked until enableInput runs, after the drop animation plus 0.25 s. The
		// cannon is turned to defaultRotation for the drop and its previous angle is restored
		// afterwards.
		cannonMovementScript.lockPlayerInput = true;		//Lock Input; while initialising

		//save old z rotation
		float oldZRotation = transform.eulerAngles.z;

		enableEggAnimation();

		//set cannon back to central position
		transform.eulerAngles = new Vector3(0f, 0f, defaultRotation);

        //switch on random ball
        ballManagerScript.randomSelectBallSkin();

		//spawn ball 
		cannonShootScript.ball = createBall();
		cannonShootScript.ball.GetComponent<ballProperties>().scriptManagerScript = scriptManagerScript;
        cannonShootScript.ballFacialComponent = cannonShootScript.ball.GetComponent<facialAnimation>();

		cannonShootScript.ball.transform.parent = ballSpawner.transform;	//set ball to be the children of the ball spawner pos; hide it inside the cannon...

		cannonShootScript.ball.name = defaultBallName;

		cannonShootScript.ball.GetComponent<Animator>().Play("eggWhiteDropDownAnime");

		if (ballRemainBubble.GetComponent<Image>().enabled == false)
		{
			ballRemainBubble.GetComponent<Image>().enabled = true;
			cannonShootScript.eggSpeechBubble(scriptManagerScript.basicSettingsScript.shotsRemain);
		}

		// The wait equals the length of the first clip on the ball's animator controller.
		StartCoroutine(enableInput(cannonShootScript.ball.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length, oldZRotation, false));	//[0] = egg_white_anime
	}

	public void emptyCannon()
	{
		// Unlike removeCannonBall, this also hides the egg animation and the aimer dots.
		if (cannonShootScript.ball != null)
		{
			eggWhiteAnime.SetActive(false);
            // The ball is destroyed at the end of the frame, so ball != null stays true until
            // then.
            Destroy(cannonShootScript.ball); 	//only cannonball got destory, the settled on balls are dealt by ballManager
			cannonAimerScript.triggerAimerObj(false);
		}
	}

	public GameObject createBall()		//called by cannon manager
	{
        ball = Instantiate(scriptManagerScript.ballManagerScript.ballPrefab, new Vector2(ballSpawner.transform.position.x, ballSpawner.transform.position.y), Quaternion.identity) as GameObject;
  
        ball.GetComponent<ballProperties>().assignProperties();

		return ball;
	}

	void enableEggAnimation()
	{
		eggWhiteAnime.GetComponent<SpriteRenderer>().sprite = ballInSprite;

		if (eggWhiteAnime.GetComponent<SpriteRenderer>().enabled == false)
		{
			eggWhiteAnime.GetComponent<SpriteRenderer>().enabled = true;
			eggWhiteAnime.GetComponent<Animator>().enabled = true;
		}
			
		animatorComponent.Play("eggWhiteDropDownAnime");
	}

	IEnumerator enableInput(float waitTime, float posZ, bool isBonusBall)
	{
		//read the ball which has just spawn
		yield return new WaitForSeconds(waitTime);

		if (!ballRemainBubble.GetComponent<Image>().enabled)
		{
			ballRemainBubble.GetComponent<Image>().enabled = true;
		}

		yield return new WaitForSeconds(0.25f);

		// Bonus balls leave input locked and only get a random rotation.
		if (!isBonusBall)
		{
            cannonMovementScript.lockPlayerInput = false;
            cannonShootScript.canFireBall = true;

            cannonAimerScript.triggerAimerObj(true);

            transform.eulerAngles = new Vector3(0f, 0f, posZ);
		}
		else
		{
			cannonMovementScript.randomRotation();		//NORMAL GAME MODE ONLY
		}

	}

	public void enableFiringNRotation()
	{
		cannonMovementScript.lockPlayerInput = false;
		cannonShootScript.canFireBall = true;
		triggerAimer(true);
	}

}
