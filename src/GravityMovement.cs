/*
 * Moves a 2D body right at a fixed speed, and each button press flips the sign of its gravity,
 * while its vertical speed and height are kept inside set ranges. The input callback only toggles
 * a flag. FixedUpdate reads that flag, applies gravity and the limits, and compares it with the
 * previous step's value. Reset moves the body back to its start point without drawing a trail
 * streak.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class GravityMovement : MonoBehaviour
{
    
    public float forwardSpeed = 5f;
    public float minY = -3f;
    public float maxY = 3f;
    public float gravityForce = 3f;
    public float maxYSpeed = 7f;

    private Rigidbody2D rb;
    private bool gravityFlipped = false;
    private bool lastFlipped = false;
    private IA_Player inputActions;   

    private TrailRenderer trail;
    void Start()
    {

    }

    public void Reset()
    {
        // The start point is x -10, y 0; the Vector3 is passed as a Vector2 parameter, so z is
        // dropped.
        StartCoroutine(TeleportRoutine(new Vector3(-10, 0, 0)));
    }

    IEnumerator TeleportRoutine(Vector2 newPosition)
    {
        trail.emitting = false;
        trail.Clear();

        transform.position = newPosition;

        // Waiting one frame before emitting again keeps the trail from drawing a line from the old
        // position to the new one.
        yield return null;

        trail.emitting = true;
    }

    void OnEnable()
    {
        inputActions.PlayerMap.Enable();
    }

    void OnDisable()
    {
        inputActions.PlayerMap.Disable();
    }

    void Awake()
    {
        trail = GetComponent<TrailRenderer>();
        rb = GetComponent<Rigidbody2D>();
        inputActions = new IA_Player();

        inputActions.PlayerMap.OneBtn.performed += ctx => { gravityFlipped = !gravityFlipped; };
    }

    void FixedUpdate()
    {
        rb.gravityScale = gravityFlipped ? -gravityForce : gravityForce;
        
        rb.linearVelocityX = forwardSpeed;

        // Caps vertical speed both ways; with the default of 7, a speed of -9 becomes -7.
        rb.linearVelocityY = Mathf.Clamp(rb.linearVelocityY, -maxYSpeed, maxYSpeed);

        float clampedY = Mathf.Clamp(rb.position.y, minY, maxY);
        // The clamped value equals a limit only when the body is on or past that edge; vertical
        // speed is then cleared so it rests against the edge.
        if (clampedY == minY || clampedY == maxY)
        {
            rb.linearVelocity = new Vector2(forwardSpeed, 0f);
        }

        if (lastFlipped != gravityFlipped)
        {
            // Runs only on the step the flag changes; halving vertical speed (6 becomes 3) lets
            // the reversed gravity turn the body sooner.
            rb.linearVelocity = new Vector2(rb.linearVelocityX, rb.linearVelocityY / 2);
        }

        rb.position = new Vector2(rb.position.x, clampedY);
        lastFlipped = gravityFlipped;
    }
}
