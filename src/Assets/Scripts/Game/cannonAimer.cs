/*
 * Draws a dotted preview of where a fired ball would travel. assginProperties must run first: it
 * copies the ball prefab's scale, collider radius and mass, places a target point at aimerDistance
 * below the cannon, and spawns a fixed pool of dots. After that, every Update turns the
 * cannon-to-target offset into a launch velocity. It then lays the dots along the resulting
 * gravity arc until the arc meets a blocking collider or the dots run out. triggerAimerObj shows
 * or hides the dots through alpha alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class cannonAimer : MonoBehaviour
{
    //REF
    public GameObject TrajectoryPointPrefab;
    public GameObject ballPrefab;

    float ballScale;
    float ballColliderRadius;
    float ballMass;

    float cannonGravity;
    GameObject targetObj;   //point towards the target location
    public GameObject chosenPoint;
    public GameObject aimerObj;
    bool isPressed;
    bool isBallThrown;
    float cameraHeight;

    public List<GameObject> collidedDots = new List<GameObject>();
    public List<GameObject> trajectoryPoints = new List<GameObject>();
    public List<SpriteRenderer> pointsSpriteRenderer = new List<SpriteRenderer>();

    Vector2 dotVel;
    float pointVel;
    float angle;
    float fTime;
    bool setStop;
    int dotCount;
    bool firstDot;
    Vector3 previousPos;
    /// <summary>
    /// Minimum gap between consecutive placed dots, measured between positions relative to the
    /// start point.
    /// </summary>
    float minDisBetweenDots = 0.6f;

    public float aimerDistance = 0.5f;

    float dx;
    float dy;
    Vector3 curPos;
    /// <summary>
    /// Size of the dot pool; the arc also stops once this many dots have been placed.
    /// </summary>
    int numOfTrajectoryPoints = 10;
    /// <summary>
    /// Sampling step of one sixtieth of a second, much finer than the dot spacing, so several
    /// samples usually pass between placed dots.
    /// </summary>
    float dtValue = 0.016666668f * 1.0f;

    RaycastHit2D hit;
    Color dotColor;

    // Use this for initialization
    void Start()
    {
        // Full visible height of the main camera; a sample farther than this from the cannon ends
        // the arc.
        cameraHeight = Camera.main.orthographicSize * 2f;
    }

    // Update is called once per frame
    void Update()
    {
        dotPositing();

    }

    public void updateBallGravity(float gravityScale)
    {
        cannonGravity = gravityScale;
    }

    public void assginProperties()
    {
        ballScale = ballPrefab.transform.localScale.x;
        ballColliderRadius = ballPrefab.GetComponent<CircleCollider2D>().radius;
        ballMass = ballPrefab.GetComponent<Rigidbody2D>().mass;

        cannonGravity = GetComponent<cannonShoot>().gravityScale;

        if (GetComponent<cannonManager>() != null)
        {
            // Target distance grows with fire power; e.g. a firePower of 14 gives 0.5 * 14 + 0.5 =
            // 7.5, the same as the fallback used when no cannonManager is present.
            aimerDistance = 0.5f * GetComponent<cannonManager>().cannonShootScript.firePower + 0.5f;

        }
        else
        {
            aimerDistance = 7.5f;
        }

        //init targetObj
        if (targetObj == null)
        {
            targetObj = new GameObject("targetPoint");
            targetObj.transform.position = new Vector2(transform.position.x, transform.position.y - aimerDistance);
            // The target is parented to the cannon, so it swings with the cannon's rotation, and
            // that rotation becomes the launch direction.
            targetObj.transform.parent = transform;
        }

        isPressed = isBallThrown = false;

        /*
		 * Spawn Dot Prefabs
		 * 
		 */

        for (int i = 0; i < numOfTrajectoryPoints; i++)
        {
            GameObject dot = Instantiate(TrajectoryPointPrefab, new Vector2(15f, 0f), Quaternion.identity) as GameObject;
            // The image child is detached while the dot is scaled, then reattached with its world
            // transform kept, so the dot and its collider take the ball's scale and the image
            // keeps its own.
            GameObject dotsImg = dot.transform.GetChild(0).gameObject;
            dotsImg.transform.parent = null;

            dot.transform.localScale = ballPrefab.transform.localScale;

            dot.GetComponent<CircleCollider2D>().radius = ballPrefab.GetComponent<CircleCollider2D>().radius;

            dotsImg.transform.SetParent(dot.transform, true);
            dot.name = "dot " + (i + 1);

            dot.transform.SetParent(aimerObj.transform, true);
            trajectoryPoints.Add(dot);
            pointsSpriteRenderer.Add(dot.transform.GetChild(0).GetComponent<SpriteRenderer>());
        }


    }

    //Point position
    public void dotPositing()
    {
        if (targetObj != null)
        {
            // Multiplying by mass in GetForceFrom and dividing by it here cancel out, so the
            // launch velocity is simply the cannon-to-target offset; a target 7.5 units away gives
            // speed 7.5. ballMass must be non-zero, which is why assginProperties has to run
            // first.
            dotVel = GetForceFrom(transform.position, targetObj.transform.position);
            setTrajectoryPoints(transform.position, dotVel / ballMass);
        }
    }

    //get force from position -> toPosition
    Vector2 GetForceFrom(Vector2 fromPos, Vector2 toPos)
    {
        return ((new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * ballMass);
    }

    //PointMovement
    void setTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity)
    {
        pointVel = Mathf.Sqrt(pVelocity.x * pVelocity.x + pVelocity.y * pVelocity.y);
        angle = Mathf.Rad2Deg * Mathf.Atan2(pVelocity.y, pVelocity.x);
        fTime = 0.1f;

        setStop = false;
        dotCount = 0;
        firstDot = true;
        previousPos = transform.position;

        while (!setStop)
        {

            // Projectile position relative to the start after fTime seconds: steady motion along
            // the launch angle, minus half of the scaled gravity times time squared in y. Sampling
            // starts at 0.1 s, so the first dot is not placed at the cannon itself.
            dx = pointVel * fTime * Mathf.Cos(angle * Mathf.Deg2Rad);
            dy = (pointVel * fTime * Mathf.Sin(angle * Mathf.Deg2Rad)) - (Physics2D.gravity.magnitude * cannonGravity * fTime * fTime / 2.0f);
            curPos = new Vector3(dx, dy, 0f);

            fTime = fTime + dtValue;


            // The first sample always gets a dot; a later sample gets one only if it lies more
            // than minDisBetweenDots from the last placed dot.
            if (firstDot == true)
            {
                firstDot = false;
                trajectoryPoints[dotCount].transform.position = curPos + pStartPosition;
                ++dotCount;
                previousPos = curPos;
            }
            else
            {
                if (Vector3.Distance(previousPos, curPos) > minDisBetweenDots)
                {
                    trajectoryPoints[dotCount].transform.position = curPos + pStartPosition;
                    ++dotCount;
                    previousPos = curPos;
                }
            }


            // A cast with zero direction tests what overlaps a ball-sized circle at this sample.
            hit = Physics2D.CircleCast(curPos + pStartPosition, ballColliderRadius * ballScale, Vector2.zero);
            // Background, ball, power-up and untagged colliders are ignored; any other collider
            // ends the arc.
            if (hit.collider != null && hit.collider.tag != "backgroundAsset" && hit.collider.tag != "ball" && hit.collider.tag != "powerUp" && hit.collider.tag != "Untagged")
            {
                setStop = true;

                // The hit position takes the next free dot if one is left. dotCount is advanced
                // past it in either case before the remaining dots are parked.
                if (dotCount < trajectoryPoints.Count)  //set the hitting point to be the cannon aimer node
                {
                    trajectoryPoints[dotCount].transform.position = curPos + pStartPosition;
                }

                dotCount++;

                cleanUpUnusedDots(dotCount);
            }
            else
            {
                // Without a blocking hit, the arc ends when the pool is used up or when the sample
                // leaves the camera-height radius around the cannon.
                if (dotCount >= numOfTrajectoryPoints || Vector3.Distance(transform.position, curPos + pStartPosition) > cameraHeight)
                {
                    setStop = true;

                    cleanUpUnusedDots(dotCount);
                }
            }
        }
    }

    void cleanUpUnusedDots(int index)
    {
        // Moves every dot from index onward back to (15, 0), the spot where new dots spawn, so
        // dots left over from a longer earlier arc do not linger on the path.
        for (int i = index; i < trajectoryPoints.Count; i++)
        {
            trajectoryPoints[index].transform.position = new Vector2(15f, 0f);
            index++;
        }
    }

    public void triggerAimerObj(bool triggerOn)
    {
        // Does nothing while aimerObj is inactive; only alpha changes, so each dot keeps its
        // colour.
        if (aimerObj.activeSelf)
        {
            for (int i = 0; i < trajectoryPoints.Count; i++)
            {
                dotColor = pointsSpriteRenderer[i].color;

                if (triggerOn)
                {
                    dotColor = new Color(dotColor.r, dotColor.g, dotColor.b, 1.0f);
                }
                else
                {
                    dotColor = new Color(dotColor.r, dotColor.g, dotColor.b, 0.0f);
                }

                pointsSpriteRenderer[i].color = dotColor;
            }
        }
    }

}
