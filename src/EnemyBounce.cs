using UnityEngine;

public class EnemyBounce : MonoBehaviour
{
    private BoxCollider2D collider;
    public bool isStrict;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        collider = GetComponent<BoxCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the jump-dash player reacts to enemies.
        if (other.GetComponent<JumpDashMovement>() != null)
        {
            // A strict enemy bounces the player only during a dash; otherwise any touch does.
            if (!isStrict)
            {
                other.GetComponent<JumpDashMovement>().enemyHit();
            }
            else
            {
                if (other.GetComponent<JumpDashMovement>().inDash)
                {
                    other.GetComponent<JumpDashMovement>().enemyHit();
                }
            }
        }
    }
}
