using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    private BoxCollider2D collider;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        collider = GetComponent<BoxCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each movement mode is checked separately, so any of the three players is sent back to
        // the start.
        if (other.GetComponent<ZipZapMovement>() != null)
        {
            other.GetComponent<ZipZapMovement>().Reset();
        }
        if (other.GetComponent<GravityMovement>() != null)
        {
            other.GetComponent<GravityMovement>().Reset();
        }
        if (other.GetComponent<JumpDashMovement>() != null)
        {
            other.GetComponent<JumpDashMovement>().Reset();
        }
    }
}
