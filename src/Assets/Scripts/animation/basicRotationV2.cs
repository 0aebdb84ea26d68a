using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class basicRotationV2 : MonoBehaviour
{
    //basicRotation
    public bool isSelfRotate;
    public bool selfRotateIsClockwise;
    public float selfRotateSpeed;

    //rotate around another object
    public bool isRotateAround;
    public bool facingCenter;
    public GameObject centerPointObject;
    public bool rotateAroundIsClockwise;
    public float rotateAroundSpeed;

    private Rigidbody2D centerPointRigidbody2d;
    private Rigidbody2D rigidbody2d;
    public bool enableRotation;
    private Vector2 newPosition;
    GameObject gameManagerObject;
    basicSettings basicSettingsComponent;
    //New rotation which uses fixedUpdate
    float angle;

    // Use this for initialization
    void Start()
    {

        //get basicSetting component
        gameManagerObject = GameObject.Find("GameManager");
        if (gameManagerObject != null) {
            basicSettingsComponent = gameManagerObject.GetComponent<basicSettings>();
        }


        rigidbody2d = GetComponent<Rigidbody2D>();
        // Kinematic, so forces leave it alone and only the code below moves it.
        rigidbody2d.bodyType = RigidbodyType2D.Kinematic;
        //rotate objects at regular speed
        if (selfRotateIsClockwise)
        {
            // Positive 2D rotation is counterclockwise, so clockwise flips the sign once here.
            selfRotateSpeed *= -1;
        }
        if (rotateAroundIsClockwise)
        {
            rotateAroundSpeed *= -1;
        }

        if (centerPointObject != null)
        {
            centerPointRigidbody2d = centerPointObject.GetComponent<Rigidbody2D>();
            if(centerPointRigidbody2d == null)
            {
                // An added center body is made kinematic so it does not fall; an existing body
                // keeps its type.
                centerPointObject.AddComponent<Rigidbody2D>();
                centerPointRigidbody2d = centerPointObject.GetComponent<Rigidbody2D>();
                centerPointRigidbody2d.bodyType = RigidbodyType2D.Kinematic;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Rotation starts once the game has started; without a GameManager it runs only if enabled
        // in the Inspector.
        if (!enableRotation && basicSettingsComponent != null && basicSettingsComponent.gameStarted) {
            enableRotation = true;
        }
    }

    void FixedUpdate()
    {


            if (enableRotation)
            {
                if (isSelfRotate && isRotateAround)
                {
                    rigidbody2d.rotation += selfRotateSpeed * Time.fixedDeltaTime;
                    // Speed is in degrees per second; the orbit math takes radians. A
                    // rotate-around object needs centerPointObject.
                    newPosition = circleAlgorithm(rigidbody2d.position, centerPointRigidbody2d.position, rotateAroundSpeed * Mathf.Deg2Rad);
                    rigidbody2d.position = newPosition;
                }
                else
                {
                    //self rotate at own position
                    if (isSelfRotate)
                    {
                        rigidbody2d.rotation += selfRotateSpeed * Time.fixedDeltaTime;
                    }
                    else if (isRotateAround)
                    {
                        Debug.Log("name = " + this.name);

                        newPosition = circleAlgorithm(rigidbody2d.position, centerPointRigidbody2d.position, rotateAroundSpeed * Mathf.Deg2Rad);
                        rigidbody2d.position = newPosition;
                    }

                }
            }
    }

    //trigonometry circle algorithm/ circle formula
    Vector2 circleAlgorithm(Vector2 thisObjectPosition, Vector2 centerPosition, float rotateAroundSpeed)
    {
        // Rotates the offset from the center by speed times step; 90 degrees per second at a 0.02
        // s step turns 1.8 degrees.
        float x = Mathf.Cos(rotateAroundSpeed * Time.fixedDeltaTime) * (thisObjectPosition.x - centerPosition.x) 
            - Mathf.Sin(rotateAroundSpeed * Time.fixedDeltaTime) * (thisObjectPosition.y - centerPosition.y) + centerPosition.x;
        float y = Mathf.Sin(rotateAroundSpeed * Time.fixedDeltaTime) * (thisObjectPosition.x - centerPosition.x) 
            + Mathf.Cos(rotateAroundSpeed * Time.fixedDeltaTime) * (thisObjectPosition.y- centerPosition.y) + centerPosition.y;

        if (facingCenter)
        {
            //Note: It is not equal to Mathf.Atan(thisObject - center.y/..) as it will not take into account of - / -
            //Atan2 takes into account the sign of the input values to return an angle that ranges between -π and π, 
            //whereas Atan will just return an angle between -π/2 and π/2 (as the division will result in the same value for -1/1 and 1/-1).
            angle = Mathf.Atan2(thisObjectPosition.y - centerPosition.y, thisObjectPosition.x - centerPosition.x) * Mathf.Rad2Deg;
            // Adding 90 points the local up axis at the center.
            rigidbody2d.rotation = angle + 90;
        }

        return new Vector2(x, y);
    }
}
