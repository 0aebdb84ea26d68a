/*
 * Drives a ball's face Animator from a status value. For non-bonus balls, Start picks the idle
 * face from the shots left in the level and begins a seven-second countdown. Update runs that
 * countdown and switches the face to sleeping when it runs out. setBallStatus stores a status and
 * plays the clip mapped to it, and enableSleepyCountdown restarts the timer.
 */
using UnityEngine;

public class facialAnimation : MonoBehaviour
{
    // this class control various difference ball animatoins and facial expression

    public enum BallStatuses
    {
        idle,
        moving,
        sleeping,
        angry,
        collide,
        ouch,
        death
    }
    public BallStatuses ballStatus;
    GameObject facialExpressionObj;
    Animator facialScript;
    public bool triggerSleepyCountdown;
    float sleepyCountdown;
    float defaultSleepyCountdown = 7.0f;
    public string idleExpression = "Smile";
    public GameObject gameManager;
    public basicSettings basicSettingsScript;
    /// <summary>
    /// Shot thresholds for the worry faces: 3 shots left gives Worry01, 2 gives Worry02 and 1 gives
    /// Worry03. Zero shots, or more than 3, keeps Smile.
    /// </summary>
    int worry01ShotsRemain = 3;
    int worry02ShotsRemain = 2;
    int worry03ShotsRemain = 1;

    private void Awake()
    {
        // Requires a child named FacialExpression that carries an Animator.
        facialExpressionObj = transform.Find("FacialExpression").gameObject;
        facialScript = facialExpressionObj.GetComponent<Animator>();
        sleepyCountdown = defaultSleepyCountdown;
    }
    void Start()
    {
        int ShotsRemain = GameObject.Find("GameManager").GetComponent<basicSettings>().shotsRemain;
        // Bonus balls skip both the worry faces and the sleepy countdown, and show the moving face
        // instead.
        if (!GetComponent<ballProperties>().isBonusBall)
        {
            // check worry animation first
            if (ShotsRemain <= worry01ShotsRemain && ShotsRemain > worry02ShotsRemain)
            {
                idleExpression = "Worry01";
            }
            else if (ShotsRemain == worry02ShotsRemain && ShotsRemain > worry03ShotsRemain)
            {
                idleExpression = "Worry02";
            }
            else if (ShotsRemain == worry03ShotsRemain)
            {
                idleExpression = "Worry03";
            }
            else
            {
                // idle or blink
                idleExpression = "Smile";
            }
            setBallStatus(BallStatuses.idle);
            enableSleepyCountdown();
        }
        else
        {
            setBallStatus(BallStatuses.moving);
        }
    }

    void Update()
    {
        if (triggerSleepyCountdown)
        {
            // Counts down in frame time. After seven seconds with no restart, it plays Sleepy once
            // and stops counting.
            sleepyCountdown -= Time.deltaTime;
            if (sleepyCountdown < 0)
            {
                triggerSleepyCountdown = false;
                setBallStatus(BallStatuses.sleeping);
            }
        }
    }

    public void enableSleepyCountdown()
    {
        // Restarts from the full seven seconds, so each call pushes sleeping further away.
        sleepyCountdown = defaultSleepyCountdown;
        triggerSleepyCountdown = true;
    }

    public void setBallStatus(BallStatuses status)
    {
        ballStatus = status;
        switch (ballStatus)
        {
            case BallStatuses.idle:
                // Idle plays whichever face Start chose, which is not necessarily Smile.
                facialScript.Play(idleExpression);
                break;
            case BallStatuses.moving:
                facialScript.Play("Smile");
                break;
            case BallStatuses.sleeping:
                facialScript.Play("Sleepy");
                break;
            case BallStatuses.angry:
                facialScript.Play("Angry");
                break;
            case BallStatuses.collide:
                facialScript.Play("Laugh");
                break;
            case BallStatuses.ouch:
                facialScript.Play("O");
                break;
            // A status without its own case, such as death, is still stored but plays no clip.
            default:
                Debug.Log("FacialAnimation SetBallStatus Error");
                break;
        }
    }
}
