/*
 * Slides this object horizontally as the object named Map moves vertically. Awake records the
 * start position, and each Update, unless AnimatorOnlyMode is set, adds TriggerMapPosY to the
 * map's y. A result of zero or more snaps the object to the start x, a negative one to the end x,
 * with z forced to 0. The end x is then recomputed from that offset and maxOffSet.
 */
using UnityEngine;


public class MapObjSlide : MonoBehaviour {

    public GameObject MapObj;
    public float MapPosY;
    public float TriggerMapPosY;
    public Vector3 startPos;
    public Vector3 endPos;
    public float maxOffSet;
    public float offset;
    public bool directLeft; // true to left, false to right

    public bool AnimatorOnlyMode = false;
    public bool ActivateAnimator;

    public float AnimatorTriggerMapPosY;
    public Animator animator;

    private bool isFalse = true;

	void Awake () {
        MapObj = GameObject.Find("Map");
        startPos = transform.position;
        endPos = transform.position;
    }

    void Start()
    {
    }

	// Update is called once per frame
	void Update () {

        if (!AnimatorOnlyMode)
        {
            MapPosY = MapObj.transform.position.y;

            offset = MapObj.transform.position.y + TriggerMapPosY;

            if (offset >= 0)
            {
                offset = 0;

                transform.position = new Vector3(startPos.x, transform.position.y, 0);

            }
            if (offset < 0)
            {
                // endPos is updated only after this line, so a new end x takes effect on the next
                // frame.
                transform.position = new Vector3(endPos.x, transform.position.y, 0);
            }

            // Example: map y -12 and TriggerMapPosY 10 give offset -2; with maxOffSet -5 and
            // directLeft false, the end x becomes start x plus 2.
            if(offset > maxOffSet && !directLeft)
            {
                endPos = new Vector3(startPos.x - offset, startPos.y, startPos.z);
            }

            if (offset > maxOffSet && directLeft)
            {
                endPos = new Vector3(startPos.x + offset, startPos.y, startPos.z);
            }

            if (offset < maxOffSet && endPos.x < startPos.x - maxOffSet && !directLeft)
            {
                endPos = new Vector3(startPos.x - maxOffSet, startPos.y, startPos.z);
            }

            if (offset < maxOffSet && endPos.x < startPos.x - maxOffSet && directLeft)
            {
                endPos = new Vector3(startPos.x + maxOffSet, startPos.y, startPos.z);
            }
        }
        
    }
}
