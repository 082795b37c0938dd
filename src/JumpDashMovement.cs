/*
 * Runs a 2D body right at a fixed speed, and one button either jumps, when a short downward ray
 * finds ground, or in the air spends a single dash that eases horizontal speed from dashSpeed down
 * to forwardSpeed. enemyHit cancels any dash, bounces the body up and returns the dash after a
 * short wait. Touching ground also returns the dash. While a dash or bounce is active, inDash and
 * inEnemyHit keep FixedUpdate from overwriting horizontal speed. Reset teleports the body to its
 * start point without a trail streak.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class JumpDashMovement : MonoBehaviour
{
    

    public LayerMask groundLayer;
    
    public float forwardSpeed = 5f;
    public float minY = -4.66f;
    public float maxY = 4.66f;
    public float jumpSpeed = 5f;
    public float dashSpeed = 7f;
    public float dashDuration = 0.5f;

    private Rigidbody2D rb;
    private bool hasDash = false;
    private bool inEnemyHit = false;
    /// <summary>
    /// Public because EnemyBounce reads it: a strict enemy bounces the body only while this is
    /// true.
    /// </summary>
    public bool inDash = false;
    private IA_Player inputActions;   
    private TrailRenderer trail;
    /// <summary>
    /// Both coroutine handles are kept so a new run can stop the old one first, which keeps only
    /// one dash and one unlock timer running.
    /// </summary>
    private Coroutine _dashCoroutine;
    private Coroutine _dashUnlockCoroutine;
    void Start()
    {

    }

    public void Reset()
    {
        StartCoroutine(TeleportRoutine(new Vector3(-10, 0, 0)));
    }

    IEnumerator TeleportRoutine(Vector2 newPosition)
    {
        trail.emitting = false;
        trail.Clear();

        transform.position = newPosition;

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

        inputActions.PlayerMap.OneBtn.performed += ctx => { jumpInput(); };
    }

    public bool isGrounded()
    {
        BoxCollider2D col = GetComponent<BoxCollider2D>();
        // The ray starts at the object's centre and is half the box height plus 0.1 long, so it
        // reaches just below the box. A half-height of 0.5 gives a 0.6 ray.
        float extraHeight = col.bounds.extents.y + 0.1f;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, extraHeight, groundLayer);
        
        return hit.collider != null;
    }

    public void enemyHit()
    {
        // Holds off FixedUpdate's forward-speed reset, so the slower bounce speed lasts until the
        // body is grounded or a dash ends.
        inEnemyHit = true;
        if (_dashCoroutine != null)
        {
            StopCoroutine(_dashCoroutine);
            _dashCoroutine = null;
        }
        inDash = false;
        // With the defaults this gives 6.25 upward and 3.75 forward.
        rb.linearVelocityY = jumpSpeed * 1.25f;
        rb.linearVelocityX = forwardSpeed * 0.75f;
        if (_dashUnlockCoroutine != null)
        {
            StopCoroutine(_dashUnlockCoroutine);
            _dashUnlockCoroutine = null;
        }
        _dashUnlockCoroutine = StartCoroutine(UnlockDash(0.1f));
    }

    public IEnumerator UnlockDash(float waitTime)
    {
        float elapsed = 0f; //time since collision with enemy hit
        // With waitTime 0.1 and a 0.02 s fixed step, this waits about five physics steps before
        // the dash returns.
        while (elapsed < waitTime)
        {
            elapsed += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        hasDash = true;
    }

    private void jumpInput()
    {
        // Ground takes priority, so a press on the ground never spends the dash.
        if (isGrounded())
        {
            rb.linearVelocityY = jumpSpeed;
        }
        else if (hasDash)
        { 
            hasDash = false;
            if (_dashCoroutine != null)
            {
                StopCoroutine(_dashCoroutine);
                _dashCoroutine = null;
            }
            _dashCoroutine = StartCoroutine(DashCoroutine());
        }
    }

    public IEnumerator DashCoroutine()
    {
        float elapsed = 0f;
        inDash = true;

        while (elapsed < dashDuration)
        {
            elapsed += Time.fixedDeltaTime;
            // The blend factor is elapsed / dashDuration; with the defaults, after 0.25 s the
            // speed is halfway at 6.
            rb.linearVelocityX = Mathf.Lerp(dashSpeed, forwardSpeed, elapsed / dashDuration);
            // Clearing vertical speed on each step keeps the dash flat while gravity acts.
            rb.linearVelocityY = 0;
            yield return new WaitForFixedUpdate();
        }

        rb.linearVelocityX = forwardSpeed;
        inDash = false;
        // Also clears the bounce flag, so a dash taken after a bounce ends with normal forward
        // speed.
        inEnemyHit = false;
    }

    void FixedUpdate()
    {
        if (!inDash && !inEnemyHit)
        {
            rb.linearVelocityX = forwardSpeed;
        }

        float clampedY = Mathf.Clamp(rb.position.y, minY, maxY);
        // At a height limit this overrides dash and bounce speeds as well.
        if (clampedY == minY || clampedY == maxY)
        {
            rb.linearVelocity = new Vector2(forwardSpeed, 0f);
        }

        rb.position = new Vector2(rb.position.x, clampedY);

        // This runs on every physics step, so landing refills the dash and ends the bounce state.
        if (isGrounded())
        {
            hasDash = true;
            inEnemyHit = false;
        }
    }
}
