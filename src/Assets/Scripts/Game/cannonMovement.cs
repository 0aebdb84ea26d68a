/*
 * Rotates the cannon as a finger drags and hands the release to cannonShoot for a firing decision.
 * While lockPlayerInput is false, a touch start records the start point and the current angle.
 * Each move rotates the cannon from that starting angle by the angle swept around its pivot. On
 * release, the hold time and the swept angle are passed on. assginScript must run before a touch
 * reaches the ball checks. A tutorial mode withholds firing until enough horizontal drag has built
 * up.
 */
using UnityEngine;

public class cannonMovement : MonoBehaviour
{
	/*
	 * This script control the behaviour of the cannon,
	 * by manipulating the movement (rotation) and the communication with other script.
	 *
	 */
    
	private cannonManager cannonManagerScript;
	private cannonShoot cannonShootScript;
	public cannonAimer cannonAimerScript;

	/// <summary>
	/// Starts locked; cannonManager unlocks it after spawning a ball.
	/// </summary>
	public bool lockPlayerInput = true;

	private Vector2 startPos;
	private Vector2 movePos;
	private Vector2 endPos;
	private Vector2 currentTouchPos;
	private Vector2 previousTouchPos;

	private float currentAngle;

	public float rotateAngle;
	public float cannonSpd = 0.25f;			//controls the speed of the cannon; 0.2f, 0.3f

	private float touchDuration;

	public LevelInfo levelInfoScript;

	//tutorial controller
	bool swipeToAimTutorial;
	float targetDistance;
	float dragDistance;			//dragDistance = Mathf.Abs(currentX - prevX);
	float dragPixels;			//dragPixels = dragDistance * 100.0f;
	float totalDistanceDragged; //totalDistanceDragged += dragDistance;
	Tutorial_Logic tutorialCompoennt;

	Touch touch;

	/// <summary>
	/// Allowed z rotation in degrees; the clamp keeps the cannon within 110 degrees either side of
	/// 180.
	/// </summary>
	private float maxedAngleToLeft = 70f;
	private float maxedAngleToRight = 290f;

	void Start()
	{
		GetComponent<cannonManager>();
	} 

	public void assginScript(int currentLevel)
	{
		cannonManagerScript = GetComponent<cannonManager>();
		cannonShootScript = GetComponent<cannonShoot>();
	}

	public void enableTutorialMode(Tutorial_Logic tutorialScript, float distance)
	{
		tutorialCompoennt = tutorialScript;
		swipeToAimTutorial = true;
		// Total horizontal drag, in world units, that completes the swipe objective.
		targetDistance = distance;
	}

    float cannonToMoveDis;
	double radian;
	float touchTime;

	void Update()
	{
		if(!lockPlayerInput)	//disable input if boolean = true
		{
			//mobile -> touch	
			if (Input.touchCount > 0)
			{
				dragDistance = 0f;
				dragPixels = 0f;

				touch = Input.GetTouch(0);

				if (touch.phase == TouchPhase.Began) {

					// Converted to world space so the point can be measured against the cannon's
					// transform.
					startPos = Camera.main.ScreenToWorldPoint(touch.position);				//temp VECTOR POINTER TO SAVE LAST POSITION ON SCREEN
					currentAngle = transform.eulerAngles.z;		//temp VARIABLE TO STORE NEW ANGLE
					rotateAngle = 0f;							//temp VARIABLE TO STORE rotateAngle
					// Real time is used, so the measured hold ignores Time.timeScale.
					touchDuration = Time.realtimeSinceStartup;		//read time from the moment screen being touched

					currentTouchPos = startPos;
				}

				else if (touch.phase == TouchPhase.Moved) {
					movePos = Camera.main.ScreenToWorldPoint(touch.position);

					if (swipeToAimTutorial == true)
					{
						previousTouchPos = currentTouchPos;
						currentTouchPos = movePos;
						dragDistance = Mathf.Abs(currentTouchPos.x - previousTouchPos.x);
						// Adds the absolute x movement between move events. The total is not reset
						// between touches, so several swipes can reach the objective.
						totalDistanceDragged += dragDistance;

						dragPixels = (dragDistance * 100.0f);

						if (totalDistanceDragged > targetDistance)
						{
							swipeToAimTutorial = false;
							tutorialCompoennt.compeltedSwipeToAimObjective();
						}
					}

                    // The finger's distance from the cannon scales the turn, so a swipe farther
                    // from the pivot turns the cannon more per degree swept.
                    cannonToMoveDis = (new Vector2(transform.position.x, transform.position.y) - movePos).magnitude;

					radian = 0;
					angleBetweenTwoPointWithFixedPoint(startPos.x,startPos.y,movePos.x,movePos.y,transform.position.x,transform.position.y,out radian);

					// Example: with the start point at 90 degrees around the pivot and the finger
					// now at 60, rotateAngle is 30. With cannonSpd 0.25 and the finger 4 units
					// away, the turn is 30 * 1 = 30, so a start angle of 180 becomes 150 before
					// clamping.
					rotateAngle = (float)((radian*180)/System.Math.PI);

					//horizonatal access; 180 degrees cannot be exceed
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(currentAngle - (rotateAngle * (cannonSpd * cannonToMoveDis)), maxedAngleToLeft, maxedAngleToRight));

					if (cannonShootScript.ball != null)
					{
						cannonShootScript.ball.GetComponent<facialAnimation>().setBallStatus(facialAnimation.BallStatuses.idle);

                        cannonShootScript.ball.GetComponent<facialAnimation>().enableSleepyCountdown();
					}
				}

				//End or Cancel
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {

					endPos = Camera.main.ScreenToWorldPoint(touch.position);

					// While the swipe tutorial is still pending, a release never fires.
					if (swipeToAimTutorial == false)
					{
						if (cannonShootScript.ball != null)
						{
							touchTime = Time.realtimeSinceStartup - touchDuration;

							cannonShootScript.ball.GetComponent<facialAnimation>().setBallStatus(facialAnimation.BallStatuses.idle);

							// rotateAngle still holds the value from the last move, or 0 for a
							// touch that never moved.
							cannonShootScript.checkFiringConditions(touchTime, rotateAngle);
						}
					}
				}
			}
		}
	}

	double angle1;
	double angle2;
	void angleBetweenTwoPointWithFixedPoint(double point1X, double point1Y, double point2X,double point2Y,double fixedX,double fixedY, out double radian)
	{
		// Signed difference between the two points' directions from the fixed point, in radians;
		// it is not wrapped back into the -π to π range.
		angle1 = System.Math.Atan2(point1Y - fixedY, point1X - fixedX);
		angle2 = System.Math.Atan2(point2Y - fixedY, point2X - fixedX);

		radian = angle1 - angle2;
	}

	//Bonus Stage:
    float randomAngle;
	public void randomRotation()
	{
		// The float Random.Range includes its upper bound, so the angle lands between 70 and 291
		// degrees.
		randomAngle = Random.Range(maxedAngleToLeft, maxedAngleToRight + 1f);
		transform.eulerAngles = new Vector3(0f, 0f, randomAngle);
	}

}
