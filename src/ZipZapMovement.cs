/*
 * Moves a 2D body right at a constant speed on a zigzag. While the button is held it climbs at
 * diagonalY, and otherwise it falls at the same rate. The input callbacks only set a held flag,
 * which FixedUpdate turns into velocity before clamping the height between minY and maxY. Reset
 * teleports the body to its start point without a trail streak.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ZipZapMovement : MonoBehaviour
{
    
    public float forwardSpeed = 5f;
    public float diagonalY = 4f;
    public float minY = -3f;
    public float maxY = 3f;

    private Rigidbody2D rb;
    private bool flapHeld = false;
    private IA_Player inputActions;   

    private TrailRenderer trail;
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
        // With gravity off, the velocity set in FixedUpdate is the only thing moving the body.
        rb.gravityScale = 0;
        inputActions = new IA_Player();

        inputActions.PlayerMap.OneBtn.performed += ctx => { flapHeld = true; };
        inputActions.PlayerMap.OneBtn.canceled += ctx => { flapHeld = false; };
    }

    void FixedUpdate()
    {
        float verticalTarget = flapHeld ? diagonalY : -diagonalY;

        // With the defaults, velocity is (5, 4) while held and (5, -4) after release.
        rb.linearVelocity = new Vector2(forwardSpeed, verticalTarget);

        float clampedY = Mathf.Clamp(rb.position.y, minY, maxY);
        // Only the position is clamped, so at an edge the vertical velocity keeps pushing outward
        // and the body is pulled back on each step.
        rb.position = new Vector2(rb.position.x, clampedY);
    }
}
