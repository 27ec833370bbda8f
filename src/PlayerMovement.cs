using UnityEngine;

/// <summary>
/// Moves the player from keyboard axes or the first touch, easing speed from currMinSpeed toward
/// currMaxSpeed.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float minSpeed = 5f;
    public float maxSpeed = 6f; 
    public float acceleration = 0.15f;

    public float touchSensitivity = 5.0f;
    public bool isSuspended;

    public Joystick touchFeedback;

    private int moveVertical;//Integer that stores movement
    private int moveHorizontal;//Integer that stores movement

    private float currMaxSpeed;
    private float currMinSpeed;

    private Animator anim;
    private Rigidbody2D rb;

    /// <summary>
    /// The touch origin is reset on every Began, so this starting value only matters before the
    /// first touch.
    /// </summary>
    private Vector2 touchOrigin = -Vector2.one;
    
    void Start()
    {
        anim = GetComponentInChildren<Animator>();

        rb = GetComponent<Rigidbody2D>();
        Cursor.visible = false;

        touchFeedback = GameObject.FindGameObjectWithTag("GameController").GetComponent<Joystick>();

        currMaxSpeed = maxSpeed;
        currMinSpeed = minSpeed;

        GameOver.GameOverEvent += OnPlayerDeath;
    }

    private void OnDestroy()
    {
        GameOver.GameOverEvent -= OnPlayerDeath;
    }
    
    void Update()
    {
        // While suspended, aiming owns the input; FixedUpdate also zeroes velocity.
        if(isSuspended)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);            
            if (touch.phase == TouchPhase.Began)
            {
                touchFeedback.StartInteract(touch.position);
                touchOrigin = touch.position;
            }
            if(touch.phase == TouchPhase.Ended)
            {
                touchFeedback.EndInteract();
            }
            float y = (touch.position.y - touchOrigin.y) / touchSensitivity;
            float x = (touch.position.x - touchOrigin.x) / touchSensitivity;
            moveVertical = (int) Mathf.Floor(Mathf.Abs(y)) * (y < 0 ? -1 : 1);
            moveHorizontal = (int) Mathf.Floor(Mathf.Abs(x)) * (x < 0 ? -1 : 1);

            touchFeedback.UpdateInteract(new Vector2(moveHorizontal, moveVertical));

            // A dead zone of ten times the sensitivity: at sensitivity 5 the finger must move 50
            // pixels before the player moves, although the joystick feedback still shows the
            // smaller offset.
            if((touch.position - touchOrigin).magnitude < touchSensitivity * 10)
            {
                moveHorizontal = 0;
                moveVertical = 0;
            }
        }
        else
        {
            //Get input from Horizontal and Vertical axes
            //with axes, input are inbetween values e.g. moveHorizontal 0.55f
            moveVertical = Mathf.RoundToInt(Input.GetAxisRaw("Vertical"));
            moveHorizontal = Mathf.RoundToInt(Input.GetAxisRaw("Horizontal"));
        }
    }

    private void FixedUpdate()
    {
        if(isSuspended)
        {
            rb.velocity = Vector3.zero;
            return;
        }
        //Convert input integers into Vector3
        Vector3 dir = new Vector3(moveHorizontal, moveVertical);
        if (dir != Vector3.zero)
        {
            //player is now able to accelerate
            moveSpeed = Mathf.Lerp(moveSpeed, currMaxSpeed, acceleration * Time.fixedDeltaTime);

            //Set players animation to face the correct direction
            anim.SetInteger("Y", moveVertical);
            anim.SetInteger("X", moveHorizontal);
            anim.SetBool("isMoving", true);
        }
        else
        {
            //only play the animation when the player is in motion
            anim.SetBool("isMoving", false);
            //Reset the moveSpeed back to it's starting value whenever player stops moving
            moveSpeed = currMinSpeed;
        }
        //Set movement of player to velocity of rigidbody component attached to player
        rb.velocity = dir.normalized * moveSpeed;
    }

    void OnPlayerDeath()
    {
        isSuspended = true;
    }

    public void modSpeed(float modifier)
    {
        // The modifier multiplies the inspector values, not the current limits, so repeated calls
        // do not compound.
        currMaxSpeed = maxSpeed * modifier;
        currMinSpeed = minSpeed * modifier;
    }

    /// <summary>
    /// Re-anchors the touch joystick after aiming ends, so a finger still down becomes the new
    /// origin instead of producing a jump.
    /// </summary>
    public void Resume()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                touchFeedback.EndInteract();
            }
            else
            {
                touchOrigin = touch.position;
                touchFeedback.StartInteract(touchOrigin);
            }
        }
        else
        {
            touchFeedback.EndInteract();
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Touching any collider drops speed back to currMinSpeed, so acceleration restarts after a
        // bump.
        if (moveSpeed > currMinSpeed)
        {
            moveSpeed = currMinSpeed;
        }
    }
}
