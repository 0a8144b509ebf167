using UnityEngine;
using System.Collections;

/// <summary>
/// Eases the camera's x towards the player's. While isBounded (the player is in the "MinBoundCamera"
/// trigger at the left edge) the camera does not follow.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public static bool isBounded = false;
    public Transform target;
    public float damping = 1.5f;

    void Start()
    {
        isBounded = false;
    }

    void LateUpdate()
    {
        if (!isBounded && target != null)
        {
            Vector3 pos = transform.position;
            pos.x = Mathf.Lerp(pos.x, target.position.x, Time.deltaTime * damping);
            transform.position = pos;
        }
    }
}
