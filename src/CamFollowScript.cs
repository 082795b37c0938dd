using UnityEngine;

public class CamFollowScript : MonoBehaviour
{
    public GameObject followTarget;
    public float xOffset;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The camera keeps a fixed height and z of -10 so it only tracks the target sideways,
        // offset by xOffset.
        this.transform.position = new Vector3(followTarget.transform.position.x + xOffset, 0f, -10f);
    }
}
